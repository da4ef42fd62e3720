/*
 * Runs one test per job of the game from a fresh start. These cover start-up, the loading scene,
 * saved progress and coins, sound settings, buying power-ups, playing waves to a win, the last
 * scene and the FPS display. Start() restarts the game over what PlayerPrefs holds, so the tests
 * save first wherever a value must survive the restart. Run takes text commands such as load,
 * level, click, send and wait.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, run as the host runs it.</summary>
public class JobTests : Play
{
	const string PowerUps = "Canvas/Popups/PowerUpsPopup/AnimationHolder/Buttons/";

	[Fact]
	public void StartGoesFromIntroThroughTheSplashToTheMainMenuAndCountsLaunches()
	{
		// Four seconds from start the splash is showing, with its progress bar between 0.3 and
		// 0.7. Three more seconds reach MainMenu.
		Wait(4);
		Assert.Equal("_Splash", Application.loadedLevelName);
		Assert.InRange(Get<Image>("ProgressBarFill").fillAmount, 0.3f, 0.7f);
		Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Intro loaded again keeps one GlobalVariables and one SoundManager.
		Run("load Intro");
		Assert.Equal(1, GlobalVariables.numberOfUnlockedWorlds);
		// Once the single SoundManager is deactivated, FindObjectOfType finds nothing, which
		// proves the reload made no second one.
		SoundManager.Instance.gameObject.SetActive(false);
		Assert.Null(Object.FindObjectOfType(typeof(SoundManager)));
		SoundManager.Instance.gameObject.SetActive(true);
		PlayerPrefs.Save();
		Start();
		Wait(3);
		// The counter reads 2: one for the first start and one for this restart.
		Assert.Equal(2, PlayerPrefs.GetInt("appStartedNumber"));
	}

	[Fact]
	public void LoadingScreenShowsATipThenOpensTheDoorOnTheNextScene()
	{
		Run("level 1 5", "load LoadingScene", "wait 2.7");
		string tip = TextOf("Canvas/LoadingHolder/AnimationHolder/Text");
		// At 2.7 seconds the loading scene shows the chosen tip and an image. At 2.8 seconds
		// GameScene has loaded and the same tip is still shown, and 2 seconds later the door
		// opens, the text is cleared and the holder is hidden.
		Assert.Equal(LoadingScene.selectedMessageForNextScene, tip);
		Assert.NotNull(Get<Image>("Canvas/LoadingHolder/AnimationHolder/Image").sprite);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Wait(0.1f);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(tip, TextOf("Canvas/LoadingHolder/AnimationHolder/Text"));
		Wait(2);
		Assert.Contains("doorOpen", sounds);
		Assert.Equal("", TextOf("Canvas/LoadingHolder/AnimationHolder/Text"));
		Assert.False(Get("Canvas/LoadingHolder").activeSelf);
	}

	[Fact]
	public void ProgressAndCoinsAreKeptAcrossStarts()
	{
		// A fresh save has 60 entries joined by "#": "0" for the first level and "-1" for each of
		// the other 59.
		Assert.Equal("0" + string.Concat(Enumerable.Repeat("#-1", 59)), PlayerPrefs.GetString("AllLevels"));
		Assert.Equal(1, GlobalVariables.numberOfUnlockedWorlds);
		Wait(7);
		// The shop shows "+5" with the +Coins animation, and DisableLog off turns the logger off.
		Run("send GlobalVariables UpdateShopMoneyPlusAnimation 5", "send GlobalVariables DisableLog off");
		Assert.Equal("+5", TextOf("Canvas/ShopHolder/AnimationHolder/Header/CoinsHolderHolder/-Coins/CoinsNumber"));
		Assert.Equal("+Coins", State("Canvas/ShopHolder/AnimationHolder/Header/CoinsHolderHolder"));
		Assert.False(Debug.logger.logEnabled);
		Level(1, 1, play: false);
		Run("send GlobalVariables UpdateMoney 7");
		Assert.Equal("7", TextOf("Canvas/Header/CoinsHolder/CoinsNumber"));
		// Setting entry 20 to "0", saving and restarting gives a second unlocked world, while the
		// money of 7 carries over.
		GlobalVariables.levels[20] = "0";
		PlayerPrefs.SetString("AllLevels", string.Join("#", GlobalVariables.levels));
		PlayerPrefs.Save();
		Start();
		Assert.Equal(7, GlobalVariables.money);
		Assert.Equal(2, GlobalVariables.numberOfUnlockedWorlds);
	}

	[Fact]
	public void SoundSettingsAreKeptAndGateEverySound()
	{
		PlayerPrefs.SetInt("SoundOn", 0);
		PlayerPrefs.SetInt("MusicOn", 1);
		PlayerPrefs.Save();
		Start();
		// With SoundOn at 0 and MusicOn at 1, only the menu music is recorded.
		SoundManager.Instance.Play_ZombieKilled();
		SoundManager.Instance.Play_MenuMusic();
		Assert.Equal(new[] { "menuMusic" }, sounds);
		SoundManager.Instance.zombieTalking.Play();
		// With sound off, Stop_ZombieTalking leaves the clip playing.
		SoundManager.Instance.Stop_ZombieTalking();
		Assert.True(SoundManager.Instance.zombieTalking.isPlaying);
		AudioSource music = SoundManager.Instance.menuMusic;
		// FadeOut over 0.1 seconds keeps the music playing at 0.1 seconds. It has stopped by 0.2
		// seconds, with the volume set back to 1.
		SoundManager.Instance.StartCoroutine(SoundManager.Instance.FadeOut(music, 0.1f));
		Wait(0.1f);
		Assert.True(music.isPlaying);
		Wait(0.1f);
		Assert.False(music.isPlaying);
		Assert.Equal(1, music.volume);
	}

	[Fact]
	public void LevelStartsWithThePowerUpsPopupWherePowerUpsAreBoughtThenPlay()
	{
		Level(1, 5, play: false, money: 200);
		Wait(0.1f);
		Assert.True(Get("Canvas/Popups/PowerUpsPopup").activeSelf);
		Assert.Equal("25", TextOf(PowerUps + "ButtonMightyFinger/CoinsHolder/CoinsNumber"));
		Run($"click {PowerUps}ButtonMightyFinger", $"click {PowerUps}ButtonFireTouch", $"click {PowerUps}ButtonExtraLives");
		Assert.True(GlobalVariables.mightyFingerBought && GlobalVariables.fireTouchBought && GlobalVariables.extraLivesBought);
		// 200 coins minus Mighty Finger's 25 and Fire Touch's 100 leaves 75, so 15 left means
		// Extra Lives cost 60. It also raises the lives from 3 to 5.
		Assert.Equal("15", TextOf("Canvas/Header/CoinsHolder/CoinsNumber"));
		Assert.Equal("5", TextOf("Canvas/Header/Lives/LivesNumber"));
		Assert.False(Get<Button>(PowerUps + "ButtonMightyFinger").interactable);
		Run($"click {PowerUps}ButtonPlay");
		Assert.False(Get("Canvas/Popups/PowerUpsPopup").activeSelf);
		Assert.True(Player.playingActive);
		Assert.Contains("gameplayMusic", sounds);
	}

	[Fact]
	public void WavesRunToTheLevelWonAndTheNextLevelIsSaved()
	{
		Level(1, 5);
		// At 2.6 seconds the Wave1 title is playing and one enemy has spawned.
		Wait(2.6f);
		Assert.Equal("WaveTitle", State("Canvas/WaveTitles/Wave1"));
		Assert.Equal(1, EnemyManager.Instance.numberOfSpawnedEnemies);
		WinWithBombs();
		Assert.Equal(3, EnemyManager.Instance.currentWave);
		Assert.Contains("levelCompleted", sounds);
		Assert.False(Player.playingActive);
		Start();
		// Winning level 5 of world 1, entry 4, saves entry 5 as "0", which unlocks the next level.
		// Entry 6 stays "-1".
		Assert.Equal("0", GlobalVariables.levels[5]);
		Assert.Equal("-1", GlobalVariables.levels[6]);
	}

	[Fact]
	public void TheLastLevelWonLeadsToTheLastScene()
	{
		// Winning world 3, level 20, leads through LoadingScene after a second and reaches
		// LastScene within 3 more.
		Level(3, 20);
		WinWithBombs();
		Wait(1);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Wait(3);
		Assert.Equal("LastScene", Application.loadedLevelName);
	}

	[Fact]
	public void LastSceneHomeGoesThroughTheDoorToTheMainMenu()
	{
		Run("load LastScene", "wait 1.5");
		Assert.False(Get("Canvas/LoadingHolder").activeSelf);
		Run("click Canvas/ButtonHome", "wait 0.6");
		Assert.Contains("doorClose", sounds);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheFpsDisplayShowsTheFrameRate()
	{
		Level(1, 5, play: false);
		Wait(0.6f);
		// After 0.6 seconds the display reads 60.00 FPS in green.
		Assert.Equal("60.00 FPS", TextOf("Canvas/FPS"));
		Assert.Equal(Color.green, Get<Text>("Canvas/FPS").color);
	}
}
