/*
 * Runs the game scene's canvas buttons and the level's opening. Start clears per-level purchase
 * flags, writes prices and money into the texts the scene provides, opens the door and shows the
 * power-ups popup; PlayClick then starts play and the waves. Each purchase goes through Buy, which
 * charges the money and turns its button off. Superpower buttons come back through
 * ActivateButtonBomb, ActivateButtonLaser or SlowTimeFinished, while popup purchases stay off for
 * the level. Pause and resume share playingBeforePause, and leaving always goes through the door
 * and LoadingScene. Every lookup is a fixed child path, so these paths must match the ones Scenes
 * builds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CanvasButtons : MonoBehaviour
{
	/// <summary>
	/// Shown while their superpower works; their clips end them.
	/// </summary>
	public GameObject bomb;
	public GameObject laser;
	/// <summary>
	/// Holds the enemies slowed by the last SlowTimeClick; only these are sped back up, so enemies
	/// that arrive during the slow are never slowed.
	/// </summary>
	private List<Enemy> slowedEnemies = new List<Enemy>();
	/// <summary>
	/// Saved at pause so resume restores it: pausing while the power-ups popup is still open leaves
	/// play stopped after resume.
	/// </summary>
	private bool playingBeforePause;

	private static CanvasButtons instance;

	public static CanvasButtons Instance
	{
		get
		{
			// Looked up again whenever the cached one is destroyed, since a destroyed object
			// compares equal to null.
			if (instance == null)
				instance = FindObjectOfType(typeof(CanvasButtons)) as CanvasButtons;
			return instance;
		}
	}

	void Start()
	{
		// Flags an earlier level may have left, a superpower lesson left half way among them.
		GlobalVariables.mightyFingerBought = false;
		GlobalVariables.fireTouchBought = false;
		GlobalVariables.extraLivesBought = false;
		Enemy.preventFromKillingOnTrigger = false;

		ShowPrice("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger", GlobalVariables.price_MightyFinger);
		ShowPrice("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch", GlobalVariables.price_FireTouch);
		ShowPrice("Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonExtraLives", GlobalVariables.price_ExtraLives);
		ShowPrice("SuperpowersHolder/ButtonBomb", GlobalVariables.price_Bomb);
		ShowPrice("SuperpowersHolder/ButtonLaser", GlobalVariables.price_Laser);
		ShowPrice("SuperpowersHolder/ButtonSlow", GlobalVariables.price_SlowTime);

		GlobalVariables.moneyText = transform.Find("Header/CoinsHolder/CoinsNumber").GetComponent<Text>();
		GlobalVariables.moneyText.text = GlobalVariables.money.ToString();

		// The door arrives closed with the loading screen's tip; its clip calls DoorDepartingAfterText.
		transform.Find("LoadingHolder/AnimationHolder/Text").GetComponent<Text>().text = LoadingScene.selectedMessageForNextScene;
		transform.Find("LoadingHolder/AnimationHolder/Image").GetComponent<Image>().sprite = LoadingScene.selectedImageForNextScene;
		transform.Find("LoadingHolder").gameObject.SetActive(true);
		transform.Find("LoadingHolder/AnimationHolder").GetComponent<Animator>().Play("LoadingTransitionTextStay");

		transform.Find("Popups/PowerUpsPopup").gameObject.SetActive(true);
		// A tutorial level has tutorialLevel above -1; its PowerUps step is resolved as soon as
		// the popup opens.
		Tutorial tutorial = EnemyManager.Instance.GetComponent<Tutorial>();
		if (EnemyManager.Instance.tutorialLevel > -1 && tutorial.currentTutorial.currentPlace == "PowerUps")
		{
			tutorial.ResolveTutorial(EnemyManager.Instance.tutorialLevel, "PowerUps");
		}
	}

	void ShowPrice(string button, int price)
	{
		transform.Find(button + "/CoinsHolder/CoinsNumber").GetComponent<Text>().text = price.ToString();
	}

	/// <summary>
	/// With money at least the price, it is paid and the button waits; otherwise the no-money sound.
	/// </summary>
	bool Buy(int price, string button)
	{
		// Equal money is enough: 100 coins buys at a price of 100 and leaves 0.
		if (GlobalVariables.money < price)
		{
			SoundManager.Instance.Play_NoMoney();
			return false;
		}
		GlobalVariables.Instance.UpdateMoney(-price);
		SoundManager.Instance.Play_SpendMoney();
		transform.Find(button).GetComponent<Button>().interactable = false;
		return true;
	}

	public void MightyFingerClick()
	{
		if (Buy(GlobalVariables.price_MightyFinger, "Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonMightyFinger"))
			GlobalVariables.mightyFingerBought = true;
	}

	public void FireTouchClick()
	{
		if (Buy(GlobalVariables.price_FireTouch, "Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonFireTouch"))
			GlobalVariables.fireTouchBought = true;
	}

	public void ExtraLivesClick()
	{
		if (Buy(GlobalVariables.price_ExtraLives, "Popups/PowerUpsPopup/AnimationHolder/Buttons/ButtonExtraLives"))
		{
			GlobalVariables.extraLivesBought = true;
			// Adds two lives to the current count, so 3 becomes 5, and the header shows the new
			// count at once.
			Player.Instance.lives += 2;
			transform.Find("Header/Lives/LivesNumber").GetComponent<Text>().text = Player.Instance.lives.ToString();
		}
	}

	public void PlayClick()
	{
		transform.Find("Popups/PowerUpsPopup").gameObject.SetActive(false);
		// playingActive is what the superpower buttons check, so they do nothing before Play.
		Player.playingActive = true;
		Player.Instance.playPressed_gameStarted = true;
		Player.Instance.canKill = true;
		SoundManager.Instance.Play_GameplayMusic();
		EnemyManager.Instance.StartWavesAndResetEnemiesNumbers(1f);
	}

	public void BombClick()
	{
		// The check comes first, so no money is taken before Play or while paused.
		if (Player.playingActive && Buy(GlobalVariables.price_Bomb, "SuperpowersHolder/ButtonBomb"))
		{
			SoundManager.Instance.Play_BombLaunched();
			// The clip calls AnimEvents.DeactivateBomb, which ends it and calls ActivateButtonBomb.
			bomb.SetActive(true);
			bomb.transform.Find("AnimationHolder").GetComponent<Animator>().Play("Bomb");
			PowerUsedInLesson("Bomb");
		}
	}

	public void LaserClick()
	{
		if (Player.playingActive && Buy(GlobalVariables.price_Laser, "SuperpowersHolder/ButtonLaser"))
		{
			// The clip calls LaserStart, LaserStop, then TurnOffLaser, which calls ActivateButtonLaser.
			laser.SetActive(true);
			laser.transform.Find("AnimationHolder").GetComponent<Animator>().Play("Laser");
			PowerUsedInLesson("Laser");
		}
	}

	public void SlowTimeClick()
	{
		if (Player.playingActive && Buy(GlobalVariables.price_SlowTime, "SuperpowersHolder/ButtonSlow"))
		{
			SoundManager.Instance.Play_SlowTimeActivated();
			slowedEnemies = EnemyManager.Instance.EnemiesOnField();
			foreach (Enemy enemy in slowedEnemies)
				enemy.ChangeSpeedBySlowTime(0.5f);
			// The slow button stays off until this timer calls SlowTimeFinished.
			Invoke("SlowTimeFinished", GlobalVariables.slowTimeDuration);
			PowerUsedInLesson("SlowTime");
		}
	}

	void SlowTimeFinished()
	{
		foreach (Enemy enemy in slowedEnemies)
			enemy.ChangeSpeedBySlowTime(2f);
		SoundManager.Instance.Play_SlowTimeFinished();
		transform.Find("SuperpowersHolder/ButtonSlow").GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// In a lesson on this superpower, using it is what the lesson waits for.
	/// </summary>
	void PowerUsedInLesson(string power)
	{
		Tutorial tutorial = EnemyManager.Instance.GetComponent<Tutorial>();
		// Applies only in an unfinished tutorial level whose current lesson unlocks this power;
		// the lesson then waits for a collider click, with the present enemies frozen.
		if (EnemyManager.Instance.tutorialLevel > -1 && !tutorial.tutorialDone && tutorial.currentTutorial.currentUnlockable == power)
		{
			tutorial.expectingColliderClick = true;
			EnemyManager.Instance.FreezePresentEnemiesForTutorial(true);
		}
	}

	public void ActivateButtonBomb()
	{
		transform.Find("SuperpowersHolder/ButtonBomb").GetComponent<Button>().interactable = true;
	}

	public void ActivateButtonLaser()
	{
		transform.Find("SuperpowersHolder/ButtonLaser").GetComponent<Button>().interactable = true;
	}

	public void PauseClick()
	{
		playingBeforePause = Player.playingActive;
		Time.timeScale = 0;
		Player.playingActive = false;
		transform.Find("Popups/PausePopup").gameObject.SetActive(true);
	}

	public void ResumeClick()
	{
		transform.Find("Popups/PausePopup").gameObject.SetActive(false);
		Time.timeScale = 1;
		Player.playingActive = playingBeforePause;
	}

	public void HomeClick()
	{
		EnemyManager.Instance.GetComponent<Tutorial>().ReturnOriginalPriceIfNeeded();
		LoadSceneThroughDoor("MainMenu");
	}

	/// <summary>
	/// The door closes as in LastScene.BtnHome_Click; its clip loads LoadingScene, which loads the scene.
	/// </summary>
	public void LoadSceneThroughDoor(string scene)
	{
		SoundManager.Instance.Play_DoorClose();
		LoadingScene.sceneToLoad = scene;
		// The tip and picture from the arrival are cleared, so the closing door shows neither.
		transform.Find("LoadingHolder/AnimationHolder/Text").GetComponent<Text>().text = string.Empty;
		transform.Find("LoadingHolder/AnimationHolder/Image").gameObject.SetActive(false);
		transform.Find("LoadingHolder").gameObject.SetActive(true);
		transform.Find("LoadingHolder/AnimationHolder").GetComponent<Animator>().Play("LoadingTransitionArriving");
	}
}
