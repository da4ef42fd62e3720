/*
 * Checks field mechanics on live levels: coin drops, lost lives, spikes, the flying zombie and the
 * child. It also covers the Fire Touch power-up, the bomb, laser and slow-time superpowers, and
 * pausing. Superpowers are started by clicking UI paths through Run. Results are read from Player,
 * GlobalVariables, PlayerPrefs, UI text and button state, and the recorded sound names.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Coins, lives, Fire Touch, the superpowers and pause, on the field of a level.</summary>
public class FieldTests : Play
{
	/// <summary>
	/// Path prefix of the superpower buttons, joined with a button name such as ButtonBomb.
	/// </summary>
	const string Superpowers = "Canvas/SuperpowersHolder/";

	[Fact]
	public void EverySecondKillDropsACoinThatPaysWhenTappedAndElseBlinksAway()
	{
		Level(1, 5, waves: false);
		Tap(Spawn(Enemy.Type.Regular, -1, 3));
		// The first kill drops no coin. The second kill is the one that drops it.
		Assert.Null(GameObject.Find("CoinDropHolder(Clone)"));
		Tap(Spawn(Enemy.Type.Regular, 1, 3));
		GameObject coin = GameObject.Find("CoinDropHolder(Clone)");
		// Tapping the coin's position collects it. The header then reads 1 and the PlayerPrefs key
		// Kinta holds 1.
		Tap(coin.transform.position.x, coin.transform.position.y);
		Assert.Equal("1", TextOf("Canvas/Header/CoinsHolder/CoinsNumber"));
		Assert.Equal(1, PlayerPrefs.GetInt("Kinta"));
		Assert.Contains("coinCollect", sounds);
		Wait(0.6f);
		Assert.False(coin.activeSelf);
		Tap(Spawn(Enemy.Type.Regular, -1, 2));
		Tap(Spawn(Enemy.Type.Regular, 1, 2));
		coin = GameObject.Find("CoinDropHolder(Clone)");
		// A coin that is never tapped starts CoinDisappear by 2.6 seconds and is hidden 2 seconds
		// later.
		Wait(2.6f);
		Assert.Equal("CoinDisappear", State("CoinDropHolder(Clone)/AnimationHolder"));
		Wait(2);
		Assert.False(coin.activeSelf);
	}

	[Fact]
	public void EnemiesCrossingTheBoundTakeOneLifeForEachGraceTimeAndTheDisplayShowsIt()
	{
		Level(1, 5, waves: false);
		// Both enemies start near the bottom bound and cross it within 0.8 seconds. Because of the
		// grace time they cost one life together, taking 3 lives to 2.
		Spawn(Enemy.Type.Regular, -1, -3.4f);
		Spawn(Enemy.Type.Regular, 1, -3.2f);
		Wait(0.8f);
		Assert.Equal(2, Player.Instance.lives);
		Assert.Equal("2", TextOf("Canvas/Header/Lives/LivesNumber"));
		Assert.Contains("loseLife", sounds);
		Wait(0.5f);
		// This crossing comes 1.3 seconds after the first loss, past the grace time, so it costs
		// another life.
		Spawn(Enemy.Type.Regular, 0, -3.4f);
		Wait(0.6f);
		Assert.Equal(1, Player.Instance.lives);
	}

	[Fact]
	public void SpikesCostALifeWithACooldownUnlessMightyFingerWasBought()
	{
		Level(1, 3, waves: false);
		Slide(-2, 0.7f, 0, 0.7f);
		// A second spike hit straight away falls in the cooldown and costs nothing. After 1.5
		// seconds the next hit costs a life again.
		Slide(-2, 0.7f, 0, 0.7f);
		Assert.Equal(2, Player.Instance.lives);
		Assert.Contains("spikesTouched", sounds);
		Wait(1.5f);
		Slide(-2, 0.7f, 0, 0.7f);
		Assert.Equal(1, Player.Instance.lives);
		// A tap on the spikes, unlike a slide across them, leaves the lives as they were.
		Tap(-0.9f, 0.7f);
		Assert.Equal(1, Player.Instance.lives);

		// With 25 coins and play off, the player buys Mighty Finger in the power-ups popup before
		// PlayClick starts the level. After that, spikes leave all 3 lives.
		Level(1, 3, play: false, money: 25, waves: false);
		Run("click Canvas/Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger", "send Canvas PlayClick");
		Slide(-2, 0.7f, 0, 0.7f);
		Assert.Equal(3, Player.Instance.lives);

		// The first level was left within its last hit's cooldown: a later level's spikes still hurt.
		Level(1, 3, waves: false);
		Slide(-2, 0.7f, 0, 0.7f);
		Assert.Equal(2, Player.Instance.lives);
	}

	[Fact]
	public void TouchingTheFlyingZombieCostsALifeAndTheLastLifeEndsTheGame()
	{
		Level(2, 20, waves: false);
		Enemy flying = Spawn(Enemy.Type.FlyAround, 0, 3);
		Slide(-2, 3, 2, 3);
		Assert.Equal(2, Player.Instance.lives);
		Assert.False(flying.enemyDestroyed);
		// Two more losses take the lives from 2 to 0. That stops play and opens the failed popup.
		Player.Instance.LoseLife();
		Player.Instance.LoseLife();
		Assert.False(Player.playingActive);
		Assert.True(Get("Canvas/Popups/LevelFailedPopup").activeSelf);
		Assert.Contains("levelFailed", sounds);
	}

	[Fact]
	public void TappingTheChildEndsTheGame()
	{
		Level(2, 20, waves: false);
		Tap(Spawn(Enemy.Type.Child, 0, 3));
		Assert.Contains("childKilled", sounds);
		Assert.True(Get("Canvas/Popups/LevelFailedPopup").activeSelf);
		// The level fails with all 3 lives still there.
		Assert.Equal(3, Player.Instance.lives);
	}

	[Fact]
	public void FireTouchBurnsWhatTheSlideCrossesArmourAndAll()
	{
		Level(2, 20, play: false, money: 100);
		Run("click Canvas/Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch", "send Canvas PlayClick");
		// This Level call does not pass waves: false, so the pending ShowWaveTitle invoke is
		// cancelled before enemies are placed by hand.
		EnemyManager.Instance.CancelInvoke("ShowWaveTitle");
		Enemy armor = Spawn(Enemy.Type.Armor, -0.5f, 1), regular = Spawn(Enemy.Type.Regular, 1, 1);
		Slide(-2, 0.8f, 2, 0.8f);
		Wait(0.1f);
		Assert.True(armor.enemyDestroyed && regular.enemyDestroyed);
		Assert.Equal("Burn", State("Armor(Clone)/ObjectToDisable/AnimationHolder"));
		Assert.Contains("fireTouchActive", sounds);
	}

	[Fact]
	public void TheBombKillsEveryEnemyOnTheFieldButTheChildThenItsButtonComesBack()
	{
		Level(2, 20, money: 50, waves: false);
		Enemy armor = Spawn(Enemy.Type.Armor, -1, 2), child = Spawn(Enemy.Type.Child, 1, 2);
		// The bomb uses all 50 coins. It destroys the armoured enemy that a slide could not, and
		// leaves the child alive.
		Run($"click {Superpowers}ButtonBomb", "wait 0.1");
		Assert.True(armor.enemyDestroyed);
		Assert.False(child.enemyDestroyed);
		Assert.Equal("0", TextOf("Canvas/Header/CoinsHolder/CoinsNumber"));
		Assert.False(Get<Button>(Superpowers + "ButtonBomb").interactable);
		// After a second the bomb object is hidden and its button works again. With 0 coins, a
		// further click only plays noMoney.
		Wait(1);
		Assert.False(Get("Bomb").activeSelf);
		Assert.True(Get<Button>(Superpowers + "ButtonBomb").interactable);
		Run($"click {Superpowers}ButtonBomb");
		Assert.Contains("noMoney", sounds);
	}

	[Fact]
	public void TheLaserBurnsWhatWalksIntoItForItsTime()
	{
		Level(2, 20, money: 40, waves: false);
		Run($"click {Superpowers}ButtonLaser");
		Assert.True(SoundManager.Instance.laserActivated.isPlaying);
		// The regular enemy spawns at y -2 and walks into the laser within a second.
		Enemy regular = Spawn(Enemy.Type.Regular, 0, -2);
		Wait(1);
		Assert.True(regular.enemyDestroyed);
		// At 5.1 seconds after the click the laser and its sound have stopped and the button is
		// usable again.
		Wait(4.1f);
		Assert.False(Get("Laser").activeSelf);
		Assert.False(SoundManager.Instance.laserActivated.isPlaying);
		Assert.True(Get<Button>(Superpowers + "ButtonLaser").interactable);
	}

	[Fact]
	public void SlowTimeHalvesTheSpeedOfTheEnemiesOnTheFieldForItsDuration()
	{
		Level(2, 20, money: 30, waves: false);
		Enemy regular = Spawn(Enemy.Type.Regular, 0, 4);
		Run($"click {Superpowers}ButtonSlow");
		Enemy later = Spawn(Enemy.Type.Running, 1, 4);
		// The enemy already on the field drops to 0.5 straight away. It stays there at 9.9 seconds
		// and is back to 1 at 10.1, so slow time lasts about 10 seconds.
		Assert.Equal(0.5f, regular.speed);
		Wait(9.9f);
		Assert.Equal(0.5f, regular.speed);
		Wait(0.2f);
		Assert.Equal(1, regular.speed);
		// The Running enemy spawned during slow time is checked only after it ends, at speed 2.
		Assert.Equal(2f, later.speed);
		Assert.Contains("slowTimeFinished", sounds);
		Assert.True(Get<Button>(Superpowers + "ButtonSlow").interactable);
	}

	[Fact]
	public void PauseStopsEverythingResumeGoesOnAndHomeLeadsToTheMainMenu()
	{
		Level(1, 5, waves: false);
		Enemy regular = Spawn(Enemy.Type.Regular, 0, 3);
		Run("click Canvas/Header/ButtonPause", "wait 1");
		// While paused for a second, the enemy stays at y 3 to one decimal place, and taps do not
		// kill it.
		Assert.Equal(3, regular.transform.position.y, 1);
		Tap(regular);
		Assert.False(regular.enemyDestroyed);
		Run("click Canvas/Popups/PausePopup/ButtonResume", "wait 1");
		Assert.True(regular.transform.position.y < 2.1f);
		// Pausing the application also opens the pause popup and sets timeScale to 0.
		Run("send GlobalVariables OnApplicationPause true");
		Assert.True(Get("Canvas/Popups/PausePopup").activeSelf);
		Assert.Equal(0, Time.timeScale);
		// Home goes through LoadingScene and reaches MainMenu within 3 more seconds.
		Run("click Canvas/Popups/PausePopup/ButtonHome", "wait 0.6");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
