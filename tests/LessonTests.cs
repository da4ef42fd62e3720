/*
 * Plays each lesson through to the end. It checks the saved lesson string, how a lesson takes
 * enemies from its wave, blocked taps, free power-ups and restored prices. Follow() looks at the
 * lesson's on-screen prompts every quarter second and answers them with a click, tap or slide
 * until tutorialDone.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The lessons, their save string, and the waves they hold.</summary>
public class LessonTests : Play
{
	const string PowerUps = "Canvas/Popups/PowerUpsPopup/AnimationHolder/Buttons/";

	/// <summary>
	/// Looked up on each use, so after a new Level it gives that level's lesson.
	/// </summary>
	static Tutorial Lesson => EnemyManager.Instance.GetComponent<Tutorial>();

	/// <summary>Does what the lesson's prompts ask, as a player would, until it is done.</summary>
	static void Follow()
	{
		// Capped at 400 rounds of 0.25 seconds, so a stuck lesson ends after 100 game seconds and
		// the caller's assertion fails.
		for (int i = 0; i < 400 && !Lesson.tutorialDone; i++)
		{
			Transform prompt = Lesson.tutorialObject.transform;
			string unlockable = Lesson.currentTutorial.currentUnlockable;
			if (Get("Canvas/Popups/PowerUpsPopup").activeSelf)
				Run("click " + PowerUps + (Lesson.currentTutorial.currentPlace == "PowerUps" ? "Button" + unlockable : "ButtonPlay"));
			else if (prompt.Find("ColliderClick").gameObject.activeSelf)
				Tap(2.4f, -3.5f);
			else if (prompt.Find("Highlight").gameObject.activeSelf)
			{
				Vector3 at = prompt.Find("Highlight").position;
				// Superpower lessons click their button. "SlowTime" has "Time" removed, giving
				// ButtonSlow.
				if (unlockable == "Bomb" || unlockable == "Laser" || unlockable == "SlowTime")
					Run("click Canvas/SuperpowersHolder/Button" + unlockable.Replace("Time", ""));
				else if (prompt.Find("HandHolder/Hand").GetComponent<Animator>().state != "TutorialHandSlideRight")
					Tap(at.x, at.y);
				else if (prompt.Find("HandHolder").rotation.eulerAngles.z == 90)
					Slide(at.x, at.y - 1.5f, at.x, at.y + 1.5f);
				else
					Slide(at.x - 1.5f, at.y, at.x + 1.5f, at.y);
			}
			Wait(0.25f);
		}
	}

	[Fact]
	public void EveryLessonRunsToItsEndAndIsSaved()
	{
		int[] levels = { 1, 2, 3, 4, 6, 7, 9, 11, 13, 14, 16, 18, 20, 22, 24, 26, 28, 30 };
		foreach (int level in levels)
		{
			// Lesson levels are numbered across worlds of 20. For example, 22 gives world 2 and
			// (21 % 20) + 1 = 2, while 20 gives world 1, level 20.
			Level(level > 20 ? 2 : 1, (level - 1) % 20 + 1, play: false);
			Assert.Equal(level, EnemyManager.Instance.tutorialLevel);
			Follow();
			Assert.True(Lesson.tutorialDone, "the lesson of level " + level);
			Run("click " + PowerUps + "ButtonPlay");
			WinWithBombs();
		}
		// For example, the saved string begins "1#True_2#True_3#True".
		Assert.Equal(string.Join("_", levels.Select(l => l + "#True")), PlayerPrefs.GetString("Tutorial"));
		Start();
		Level(1, 2, play: false);
		// After the restart, level 2's finished lesson is not run again.
		Assert.Equal(-1, EnemyManager.Instance.tutorialLevel);
	}

	[Fact]
	public void InABombLessonTapsAreBlockedAndTheBombItAsksForKills()
	{
		Level(1, 9);
		Wait(7);
		// The 7-second wait lets the lesson's enemy appear. A tap on it is blocked, and only the
		// bomb kills it and ends the lesson.
		Enemy enemy = EnemyManager.Instance.EnemiesOnField()[0];
		Tap(enemy);
		Assert.False(enemy.enemyDestroyed);
		Run("click Canvas/SuperpowersHolder/ButtonBomb", "wait 0.1");
		Assert.True(enemy.enemyDestroyed);
		Assert.True(Lesson.tutorialDone);
	}

	[Fact]
	public void ALessonTakesItsEnemiesFromTheWaveWhichThenSpawnsEachOtherOnce()
	{
		Level(1, 2);
		Follow();
		// The lesson took the wave's first enemy and killed it. Four seconds later all 3 have
		// spawned and the taken one is hidden.
		GameObject taken = EnemyManager.Instance.spawnedEnemies[0];
		Assert.True(taken.GetComponent<Enemy>().enemyDestroyed);
		Wait(4);
		Assert.Equal(3, EnemyManager.Instance.numberOfSpawnedEnemies);
		Assert.Equal(3, EnemyManager.Instance.spawnEnemyIndex);
		Assert.False(taken.activeSelf);
		// Killing the other two ends wave 1, and Wave2 shows within 1.1 seconds.
		foreach (GameObject enemy in EnemyManager.Instance.spawnedEnemies.GetRange(1, 2))
			Tap(enemy.GetComponent<Enemy>());
		Wait(1.1f);
		Assert.Equal(2, EnemyManager.Instance.currentWave);
		Assert.True(Get("Canvas/WaveTitles/Wave2").activeSelf);
	}

	[Fact]
	public void ATwoStepLessonBuysItsPowerUpThenMeetsTheChild()
	{
		Level(1, 4, play: false);
		// The lesson makes Mighty Finger free and blocks Play. After a 1.1-second wait the
		// purchase puts the price back to 25 and moves on to the child.
		Assert.Equal("0", TextOf(PowerUps + "ButtonMightyFinger/CoinsHolder/CoinsNumber"));
		Assert.False(Get<Button>(PowerUps + "ButtonPlay").interactable);
		Wait(1.1f);
		Run($"click {PowerUps}ButtonMightyFinger");
		Assert.Equal(25, GlobalVariables.price_MightyFinger);
		Assert.Equal("Child", Lesson.currentTutorial.currentUnlockable);
		Assert.False(Lesson.tutorialDone);
		Follow();
		Assert.Equal(3, Player.Instance.lives);
		Assert.True(Player.playingActive);
	}

	[Fact]
	public void LeavingAPowerUpLessonRestoresThePrice()
	{
		Level(1, 16, play: false);
		// Lessons before level 16 are still False in the save, and the lesson has set the Fire
		// Touch price to 0.
		Assert.StartsWith("1#False_2#False_3#False_4#False_6#False", PlayerPrefs.GetString("Tutorial"));
		Assert.Equal(0, GlobalVariables.price_FireTouch);
		Run("send Canvas HomeClick");
		// Leaving through HomeClick restores the price of 100 and sends the loading scene to
		// MainMenu.
		Assert.Equal(100, GlobalVariables.price_FireTouch);
		Assert.Equal("MainMenu", LoadingScene.sceneToLoad);
	}
}
