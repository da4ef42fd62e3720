/*
 * Keeps game-wide settings, progress and purchases in static fields that every scene reads
 * directly. A single instance survives scene loads, and any later duplicate destroys itself in
 * Awake. On first run Awake writes default progress to PlayerPrefs; on later runs it loads the
 * saved values back into the statics. Money changes go through UpdateMoney, which updates the
 * display and saves in one step.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalVariables : MonoBehaviour
{
	private static GlobalVariables instance;

	public static bool mightyFingerBought = false;
	public static bool fireTouchBought = false;
	public static bool extraLivesBought = false;

	public static float laserDuration = 5.0f;
	public static float slowTimeDuration =  10.0f;

	public static int currentWorld = 1;
	public static int currentLevel = 1;
	public static bool bannerActive = false;
	
	public static int money = 0;
	public static int numberOfWorlds = 3;
	public static int numberOfLevels = 20;
	/// <summary>
	/// Level progress for all worlds, joined with '#' and split into levels, with numberOfLevels
	/// entries per world.
	/// </summary>
	public static string allLevels;
	public static string[] levels;
	public static int mainMenuLocation = 1;
	public static bool removeAdsBought = true;

	public static bool interstitialHasShown = false;

	public static int levelToUnlockMightyFinger = 4;
	public static int levelToUnlockFireTouch = 16;
	public static int levelToUnlockExtraLives = 24;
	public static int levelToUnlockBomb = 9;
	public static int levelToUnlockLaser = 18;
	public static int levelToUnlockSlowTime = 22;

	public static int numberOfUnlockedWorlds = 0;

	public static int unlocked_MightyFinger = 0;
	public static int unlocked_FireTouch = 0;
	public static int unlocked_ExtraLives = 0;
	public static int unlocked_Bomb = 0;
	public static int unlocked_Laser = 0;
	public static int unlocked_SlowTime = 0;

	public static int price_MightyFinger = 25;
	public static int price_FireTouch = 100;
	public static int price_ExtraLives = 60;
	
	public static int price_Bomb = 50;
	public static int price_Laser = 40;
	public static int price_SlowTime = 30;

	public static int mightyFingerForever = 0;
	public static int fireTouchForever = 0;
	public static int extraLivesForever = 0;

	public static bool reduceComponents = true;
	public static float realBannerHeight = 0;

	// Inapp pricings
	public static string priceInapp1 = string.Empty;
	public static string priceInapp2 = string.Empty;
	public static string priceInapp3 = string.Empty;
	public static string priceInappRemoveAds = string.Empty;
	public static string priceInappMightyFingersForever = string.Empty;
	public static string priceInappFireTouchForever = string.Empty;
	public static string priceInappExtraLivesForever = string.Empty;

	public static string applicationID = "com.zombies.tap.funny.game";

	/// <summary>
	/// Looks up the scene object lazily on first use and caches it afterwards.
	/// </summary>
	public static GlobalVariables Instance
	{
		get
		{
			//If _instance hasn't been set yet, we grab it from the scene!
			//This will only happen the first time this reference is used.
			if(instance == null)
				instance = GameObject.FindObjectOfType(typeof(GlobalVariables)) as GlobalVariables;
			return instance;
		}
	}
	
	void Awake()
	{
		// A second copy arriving with a new scene is destroyed so the statics are loaded only
		// once.
		if (Instance != this)
		{
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
		if (!PlayerPrefs.HasKey("AllLevels"))
		{
			// The first slot gets "0" and the other slots get "-1"; with 3 worlds of 20 levels
			// that makes 60 entries.
			allLevels = "0";
			for (int i=1; i<numberOfWorlds*numberOfLevels; i++)
				allLevels += "#-1";
			
			levels = allLevels.Split('#');
			
			PlayerPrefs.SetString("AllLevels",allLevels);
			PlayerPrefs.Save();
			
			numberOfUnlockedWorlds = 1;
		}
		else
		{
			allLevels = PlayerPrefs.GetString("AllLevels");
			levels = allLevels.Split('#');
			
			// Only the first level of each world is checked (indices 0, 20 and 40), and each one
			// not equal to "-1" counts as an unlocked world.
			for (int i=0; i<levels.Length; i+=numberOfLevels)
			{
				if (!levels[i].Equals("-1"))
					numberOfUnlockedWorlds++;
			}
		}
		
		// Each key follows the same pattern: write the default when the key is missing, otherwise
		// load the saved value into the static.
		if (!PlayerPrefs.HasKey("Kinta"))
		{
			PlayerPrefs.SetInt("Kinta",money);
			PlayerPrefs.Save();
		}
		else
			money = PlayerPrefs.GetInt("Kinta");
		
		if (!PlayerPrefs.HasKey("Unlocked_MightyFinger"))
		{
			PlayerPrefs.SetInt("Unlocked_MightyFinger",unlocked_MightyFinger);
			PlayerPrefs.Save();
		}
		else
			unlocked_MightyFinger = PlayerPrefs.GetInt("Unlocked_MightyFinger");

		if (!PlayerPrefs.HasKey("Unlocked_FireTouch"))
		{
			PlayerPrefs.SetInt("Unlocked_FireTouch",unlocked_FireTouch);
			PlayerPrefs.Save();
		}
		else
			unlocked_FireTouch = PlayerPrefs.GetInt("Unlocked_FireTouch");

		if (!PlayerPrefs.HasKey("Unlocked_ExtraLives"))
		{
			PlayerPrefs.SetInt("Unlocked_ExtraLives",unlocked_ExtraLives);
			PlayerPrefs.Save();
		}
		else
			unlocked_ExtraLives = PlayerPrefs.GetInt("Unlocked_ExtraLives");

		if (!PlayerPrefs.HasKey("Unlocked_Bomb"))
		{
			PlayerPrefs.SetInt("Unlocked_Bomb",unlocked_Bomb);
			PlayerPrefs.Save();
		}
		else
			unlocked_Bomb = PlayerPrefs.GetInt("Unlocked_Bomb");

		if (!PlayerPrefs.HasKey("Unlocked_Laser"))
		{
			PlayerPrefs.SetInt("Unlocked_Laser",unlocked_Laser);
			PlayerPrefs.Save();
		}
		else
			unlocked_Laser = PlayerPrefs.GetInt("Unlocked_Laser");

		if (!PlayerPrefs.HasKey("Unlocked_SlowTime"))
		{
			PlayerPrefs.SetInt("Unlocked_SlowTime",unlocked_SlowTime);
			PlayerPrefs.Save();
		}
		else
			unlocked_SlowTime = PlayerPrefs.GetInt("Unlocked_SlowTime");

		// For these flags only the key's presence matters; its stored value is never read.
		if (PlayerPrefs.HasKey("MightyFingerForever"))
			mightyFingerForever = 1;
		if (PlayerPrefs.HasKey("FireTouchForever"))
			fireTouchForever = 1;
		if (PlayerPrefs.HasKey("ExtraLivesForever"))
			extraLivesForever = 1;
	}
	
	/// <summary>
	/// A negative amount spends money. moneyText must be assigned before this is called, and the
	/// new total is saved immediately.
	/// </summary>
	public void UpdateMoney(int amount)
	{
		money += amount;
		moneyText.text = money.ToString ();
		PlayerPrefs.SetInt ("Kinta", money);
		PlayerPrefs.Save ();
	}

	public static Text moneyText;
	public void UpdateShopMoneyPlusAnimation(int amount)
	{
		// The UI is found by a fixed hierarchy path, so renaming any object in that path breaks
		// this method.
		GameObject.Find("Canvas").transform.Find("ShopHolder/AnimationHolder/Header/CoinsHolderHolder/-Coins/CoinsNumber").GetComponent<Text> ().text = "+" + amount;
		// Restarts the "+Coins" animation from time 0 on layer 0, so repeated gains replay it from
		// the start.
		GameObject.Find("Canvas").transform.Find("ShopHolder/AnimationHolder/Header/CoinsHolderHolder").GetComponent<Animator> ().Play ("+Coins",0,0f);
	}

	void OnApplicationPause (bool status)
	{
		// Opens the pause menu when the app goes to the background during an active, started game
		// in GameScene.
		if(status && Application.loadedLevelName.Equals("GameScene") && Player.playingActive && Player.Instance.playPressed_gameStarted)
		{
			CanvasButtons.Instance.PauseClick();
		}
	}

	public void DisableLog(string msg)
	{
		Debug.logger.logEnabled = false;
	}
}
