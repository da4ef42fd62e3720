// The host's scenes: what the engine would load from the game's scene files, built in code with
// blank placeholder art: just the objects, components and inspector values that the scripts use,
// and the clip events that AnimEvents and IntroLoading stand for.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Host's load command accepts only these names, and each one has a case in Build.
	/// </summary>
	public static readonly string[] Names = { "Intro", "_Splash", "MainMenu", "LoadingScene", "GameScene", "LastScene" };

	/// <summary>
	/// Removal clips on every enemy: each becomes a StopMoving event at 0 s and a ContinueMoving
	/// event at 0.5 s.
	/// </summary>
	static readonly string[] Removes = { "EnemyArmoredRemove", "EnemyTrashRemove", "EnemySkateLeftToRightRemove", "EnemySkateRightToLeftRemove", "EnemyProtectorRemove1", "EnemyProtectorRemove2" };

	// Inspector values of each enemy type's prefab, in Enemy.Type's order from Regular to FlyAround.
	static readonly (float speed, int health, float speedX)[] Stats =
		{ (1, 1, 0), (2f, 1, 0), (1, 1, 1), (0.8f, 2, 0), (1.5f, 2, 0), (0.8f, 1, 0), (1, 2, 0), (0.7f, 3, 0), (1, 1, 0), (1, 1, 1.5f) };

	/// <summary>
	/// Called with each scene's name; every scene gets a fresh Canvas root, and a name outside the
	/// switch gets only that plus, if none exist yet, the kept objects.
	/// </summary>
	public static void Build(string name)
	{
		// Intro holds what it keeps; a scene made directly gets it too if none is kept.
		if (name == "Intro" || UnityEngine.Object.FindObjectOfType(typeof(GlobalVariables)) == null)
			Kept();
		GameObject canvas = Make("Canvas");
		switch (name)
		{
			case "Intro":
				GameObject intro = Make("IntroLoading");
				intro.AddComponent<IntroLoading>();
				// One clip: the Intro state calls LoadSpashScreen after 2 s, and it plays at once.
				Anim(intro, ("Intro", 2f, "LoadSpashScreen")).Play("Intro");
				break;
			case "_Splash":
				Make("Splash").AddComponent<Splash>();
				Make("ProgressBarFill").AddComponent<Image>().fillAmount = 0;
				break;
			case "MainMenu":
				Anim(Make("ShopHolder/AnimationHolder/Header/CoinsHolderHolder", canvas));
				Text(canvas, "ShopHolder/AnimationHolder/Header/CoinsHolderHolder/-Coins/CoinsNumber");
				Door(canvas).Play("LoadingTransitionClosed");
				break;
			case "LoadingScene":
				Door(canvas);
				canvas.AddComponent<LoadingScene>().sprites = Enumerable.Range(0, 20).Select(i => new Sprite()).ToArray();
				break;
			case "GameScene":
				GameScene(canvas);
				break;
			case "LastScene":
				Button(canvas, "ButtonHome", canvas.AddComponent<LastScene>().BtnHome_Click);
				Door(canvas).Play("LoadingTransitionClosed");
				break;
		}
	}

	// GlobalVariables and SoundManager, with an AudioSource for each of its sounds.
	static void Kept()
	{
		Make("GlobalVariables").AddComponent<GlobalVariables>();
		GameObject holder = Make("SoundManager");
		SoundManager sounds = holder.AddComponent<SoundManager>();
		// Reflection over SoundManager's public AudioSource fields: each gets its own child object
		// named after the field, so a new field gets a source with no change here; fields ending
		// in Music or Moving, fireTouchActive and laserActivated loop.
		foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
		{
			AudioSource source = Make(field.Name, holder).AddComponent<AudioSource>();
			source.loop = field.Name.EndsWith("Music") || field.Name.EndsWith("Moving") || field.Name == "fireTouchActive" || field.Name == "laserActivated";
			field.SetValue(sounds, source);
		}
	}

	static void GameScene(GameObject canvas)
	{
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The camera's trigger lines the bottom and both sides, outside the enemies' bounds.
		Box(camera, 12, 2).offset = new Vector2(0, -7);
		Box(camera, 2, 20).offset = new Vector2(-4.5f, 0);
		Box(camera, 2, 20).offset = new Vector2(4.5f, 0);
		// The Bound line sits at y -4 and is 12 wide, below the start height 6 of every enemy.
		GameObject bound = At(Make("Bound"), 0, -4);
		bound.tag = "Bound";
		Box(bound, 12, 0.2f);
		bound.AddComponent<Bound>();

		GameObject player = Make("Player");
		player.tag = "Player";
		// The player's collider starts disabled, as does the fire's edge collider below.
		Box(player, 0.3f, 0.3f).enabled = false;
		player.AddComponent<Player>();
		GameObject fire = Make("FireTouch", player);
		fire.AddComponent<LineRenderer>();
		GameObject fireCollider = Make("FireTouchCollider", fire);
		fireCollider.tag = "Fire";
		fireCollider.AddComponent<EdgeCollider2D>().enabled = false;
		// Make reuses an existing child, so the FireTouchVisual made here for Flame is the same
		// object that gets the TrailRenderer next.
		Make("FireTouchVisual/Flame", fire).SetActive(false);
		Make("FireTouchVisual", fire).AddComponent<TrailRenderer>();
		fire.AddComponent<FireTouch>();

		CanvasButtons buttons = canvas.AddComponent<CanvasButtons>();
		Button(canvas, "Header/ButtonPause", buttons.PauseClick);
		Text(canvas, "Header/CoinsHolder/CoinsNumber");
		// Events returns the Lives Animator, whose gameObject is Lives; its LivesReduce clip calls
		// ReduceLife at 0.3 s, and the count text starts at 3.
		Text(Events(Make("Header/Lives", canvas), ("LivesReduce", 0.3f, "ReduceLife")).gameObject, "LivesNumber").text = "3";
		Price(canvas, "SuperpowersHolder/ButtonBomb", buttons.BombClick);
		Price(canvas, "SuperpowersHolder/ButtonLaser", buttons.LaserClick);
		Price(canvas, "SuperpowersHolder/ButtonSlow", buttons.SlowTimeClick);
		foreach (string locked in new[] { "Bomb", "Laser", "Slow" })
			Make("SuperpowersHolder/Button" + locked + "Locked", canvas).SetActive(false);
		string popup = "Popups/PowerUpsPopup/AnimationHolder/Buttons/";
		Price(canvas, popup + "ButtonMightyFinger", buttons.MightyFingerClick);
		Price(canvas, popup + "ButtonFireTouch", buttons.FireTouchClick);
		Price(canvas, popup + "ButtonExtraLives", buttons.ExtraLivesClick);
		Button(canvas, popup + "ButtonPlay", buttons.PlayClick);
		Button(canvas, "Popups/PausePopup/ButtonResume", buttons.ResumeClick);
		foreach (string name in new[] { "PausePopup", "LevelFailedPopup", "LevelCompletePopup" })
			Button(canvas, "Popups/" + name + "/ButtonHome", buttons.HomeClick);
		// Make finds the existing Popups, so all four popups, the power-ups one included, start
		// hidden; CanvasButtons.Start shows the power-ups popup.
		HideChildren(Make("Popups", canvas));
		for (int wave = 1; wave <= 3; wave++)
			Events(Make("WaveTitles/Wave" + wave, canvas), ("WaveTitle", 1.5f, "WaveTitleExit"), ("WaveTitle", 2f, "DisableObject")).gameObject.SetActive(false);
		Door(canvas);
		// Door has just made LoadingHolder, so this hides that same holder; CanvasButtons.Start
		// turns it on again.
		Make("LoadingHolder", canvas).SetActive(false);
		Text(canvas, "FPS").gameObject.AddComponent<HUDFPSnewUI>();

		// The Bomb lies over the field, the Laser across it near the bottom.
		buttons.bomb = Make("Bomb");
		buttons.bomb.tag = "Bomb";
		// Covers x -3 to 3 and y -6 to 8: the 14 high box is shifted up by 1 from the origin.
		Box(buttons.bomb, 6, 14).offset = new Vector2(0, 1);
		Events(Make("AnimationHolder", buttons.bomb), ("Bomb", 1f, "DeactivateBomb"));
		buttons.bomb.SetActive(false);
		buttons.laser = At(Make("Laser"), 0, -3);
		buttons.laser.tag = "Laser";
		Box(buttons.laser, 6, 0.3f);
		// Read once when the scene is built, so LaserStop and TurnOffLaser fire at
		// GlobalVariables.laserDuration as it stood then.
		float laserTime = GlobalVariables.laserDuration;
		Events(Make("AnimationHolder", buttons.laser), ("Laser", 0f, "LaserStart"), ("Laser", laserTime, "LaserStop"), ("Laser", laserTime, "TurnOffLaser"));
		buttons.laser.SetActive(false);

		GameObject tutorialObject = Make("TutorialObject");
		// Two 20 by 20 boxes span the whole field; all of the tutorial's children start hidden.
		Box(Make("ColliderClick", tutorialObject), 20, 20);
		Box(Make("EnemiesBlocker", tutorialObject), 20, 20);
		Anim(Make("HandHolder/Hand", tutorialObject));
		Anim(Make("TutorialTextHolder", tutorialObject));
		Make("TutorialTextHolder/AnimationHolder/TutorialText", tutorialObject).AddComponent<TextMesh>();
		Make("Highlight", tutorialObject);
		Make("DontClickX", tutorialObject);
		HideChildren(tutorialObject);

		GameObject managerObject = Make("EnemyManager");
		EnemyManager manager = managerObject.AddComponent<EnemyManager>();
		// Tutorial shares the EnemyManager object, where CanvasButtons looks it up through
		// EnemyManager.Instance.
		managerObject.AddComponent<Tutorial>().tutorialObject = tutorialObject;
		GameObject coin = CoinPrefab();
		// One prefab per Stats row, with the row index cast to Enemy.Type, so enemyPrefabs follows
		// the enum order and Stats needs a row for every type; all of them share one coin prefab.
		manager.enemyPrefabs = Enumerable.Range(0, Stats.Length).Select(type => EnemyPrefab((Enemy.Type)type, coin)).ToArray();
		GameObject spikes = Engine.Prefab("SpikesHolder");
		Box(spikes, 0.8f, 0.4f);
		spikes.AddComponent<Spikes>();
		GameObject boost = Engine.Prefab("SpeedBoostHolder");
		boost.tag = "SpeedBoost";
		Box(boost, 1.2f, 1.2f);
		// The order is spikes, speed boost, portal; the portal gets neither a collider nor a
		// script here.
		manager.obstaclePrefabs = new[] { spikes, boost, Engine.Prefab("PortalHolder") };
	}

	static GameObject EnemyPrefab(Enemy.Type type, GameObject coin)
	{
		GameObject root = At(Engine.Prefab(type.ToString()), 0, 6);
		// Child and FlyAround are tagged Friend, all others Enemy.
		root.tag = type == Enemy.Type.Child || type == Enemy.Type.FlyAround ? "Friend" : "Enemy";
		Box(root, 0.6f, 0.8f);
		Enemy enemy = root.AddComponent<Enemy>();
		enemy.enemyType = type;
		(enemy.speed, enemy.health, enemy.speedX) = Stats[(int)type];
		enemy.changeDirection = type == Enemy.Type.ZigZag;
		enemy.changeDirectionY = type == Enemy.Type.FlyAround;
		enemy.coinPrefab = coin;
		enemy.shield = Make("Shield", root).transform;
		enemy.shield.gameObject.SetActive(false);
		Box(Make("ObjectToDisable/SpeedBoostDetector", root), 0.6f, 0.8f).gameObject.AddComponent<SpeedBoostDetect>();
		if (type == Enemy.Type.Levitate)
			root.AddComponent<AudioSource>();
		// Fourteen events in all: two per removal clip, then Destroy and Burn, which both call
		// DestroyEnemy at 0.5 s.
		var clips = Removes.SelectMany(s => new[] { (s, 0f, "StopMoving"), (s, 0.5f, "ContinueMoving") })
			.Concat(new[] { ("Destroy", 0.5f, "DestroyEnemy"), ("Burn", 0.5f, "DestroyEnemy") }).ToArray();
		// ZigZag has front, right and left holders, each with its own AnimEvents tied to the same
		// enemy; other types have one holder directly under ObjectToDisable.
		string[] holders = type == Enemy.Type.ZigZag ? new[] { "FrontHolder/", "RightSideHolder/", "LeftSideHolder/" } : new[] { "" };
		foreach (string holder in holders)
			Events(Make("ObjectToDisable/" + holder + "AnimationHolder", root), clips).GetComponent<AnimEvents>().enemy = enemy;
		if (type == Enemy.Type.ZigZag)
		{
			Make("ObjectToDisable/RightSideHolder", root).SetActive(false);
			Make("ObjectToDisable/LeftSideHolder", root).SetActive(false);
		}
		return root;
	}

	static GameObject CoinPrefab()
	{
		GameObject coin = Engine.Prefab("CoinDropHolder");
		Box(coin, 0.5f, 0.5f);
		coin.AddComponent<Coin>();
		// Whether collected or left alone, the coin disables its holder through the clip, after
		// 0.5 s or after 2 s.
		Events(Make("AnimationHolder", coin), ("CoinCollect", 0.5f, "DisableParentObject"), ("CoinDisappear", 2f, "DisableParentObject"));
		return coin;
	}

	// The loading door: closed with a tip, opening, and closing to load LoadingScene even while paused.
	static Animator Door(GameObject canvas)
	{
		GameObject holder = Make("LoadingHolder/AnimationHolder", canvas);
		Text(holder, "Text");
		Make("Image", holder).AddComponent<Image>();
		// The door's states chain through their events: Closed calls Delayche, TextStay calls
		// DoorDepartingAfterText after 1 s, and Departing disables the holder; Arriving alone is
		// added with the extra flag.
		Animator door = Events(holder, ("LoadingTransitionClosed", 0.5f, "Delayche"), ("LoadingTransitionTextStay", 1f, "DoorDepartingAfterText"),
			("LoadingTransitionDeparting", 0.5f, "DisableParentObject"));
		Engine.Clip(door, "LoadingTransitionArriving", 0.5f, "LoadLevelAfterClosingDoor", true);
		return door;
	}

	/// <summary>The object at a slash path below parent (or a new root), made with any missing parents.</summary>
	static GameObject Make(string path, GameObject parent = null)
	{
		// Walks the path one part at a time, reusing a child of that name or making it; with no
		// parent the first part is always a new root, so two root calls with the same name give
		// two objects.
		foreach (string part in path.Split('/'))
		{
			Transform child = parent?.transform.Find(part);
			if (child is null)
			{
				child = new GameObject(part).transform;
				child.parent = parent?.transform;
			}
			parent = child.gameObject;
		}
		return parent;
	}

	static void HideChildren(GameObject g)
	{
		for (int i = 0; i < g.transform.childCount; i++)
			g.transform.GetChild(i).gameObject.SetActive(false);
	}

	static GameObject At(GameObject g, float x, float y)
	{
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	static BoxCollider2D Box(GameObject g, float width, float height)
	{
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		return box;
	}

	/// <summary>
	/// Each tuple adds one timed event to the clip of that state; with no tuples the result is a
	/// bare Animator.
	/// </summary>
	static Animator Anim(GameObject g, params (string state, float seconds, string method)[] clips)
	{
		Animator animator = g.AddComponent<Animator>();
		foreach (var (state, seconds, method) in clips)
			Engine.Clip(animator, state, seconds, method);
		return animator;
	}

	static Animator Events(GameObject g, params (string, float, string)[] clips)
	{
		g.AddComponent<AnimEvents>();
		return Anim(g, clips);
	}

	static Text Text(GameObject parent, string path) => Make(path, parent).AddComponent<Text>();

	// The engine's onClick: a scene ties each Button to its handler.
	static void Button(GameObject canvas, string path, Action click) => Make(path, canvas).AddComponent<Button>().onClick.AddListener(click);

	/// <summary>
	/// Adds the CoinsHolder/CoinsNumber text that CanvasButtons.ShowPrice fills with the price.
	/// </summary>
	static void Price(GameObject canvas, string button, Action click)
	{
		Button(canvas, button, click);
		Text(canvas, button + "/CoinsHolder/CoinsNumber");
	}
}
