using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host joins it and drives it with the host's commands. Each test starts
/// anew; it fails if a script threw.
/// </summary>
public abstract class Play : IDisposable
{
	protected string prefs = Path.GetTempFileName();
	protected List<string> sounds = new List<string>();

	protected Play()
	{
		Engine.SoundPlayed = sound => sounds.Add(sound.name);
		Engine.Errors.Clear();
		Start();
	}

	public void Dispose() => Assert.Empty(Engine.Errors);

	// The scripts' statics as the game loads them, read before any test runs.
	static readonly (FieldInfo field, object value)[] launch = typeof(Enemy).Assembly.GetTypes()
		.Where(typeof(MonoBehaviour).IsAssignableFrom)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();

	/// <summary>A new launch: the scripts' statics as at load, and PlayerPrefs from the file.</summary>
	protected void Start()
	{
		foreach (var (field, value) in launch)
			field.SetValue(null, value);
		Host.Start(prefs);
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Host.Run(line);
	}

	protected static void Wait(float seconds) => Run(FormattableString.Invariant($"wait {seconds}"));

	protected static GameObject Get(string path) => Engine.FindPath(path);

	protected static T Get<T>(string path) => Get(path).GetComponent<T>();

	protected static string TextOf(string path) => Get<Text>(path).text;

	/// <summary>The level loaded, with money to spend, and Play pressed if asked.</summary>
	protected static void Level(int world, int level, bool play = true, int money = 0, bool waves = true)
	{
		GlobalVariables.money = money;
		Run($"level {world} {level}", "load GameScene", "wait 0.1");
		if (play)
			Run("send Canvas PlayClick");
		// Without waves, only the enemies that a test puts on the field walk.
		if (!waves)
			EnemyManager.Instance.CancelInvoke("ShowWaveTitle");
	}

	/// <summary>An enemy of that type from the level's pool, put on the field at (x, y).</summary>
	protected static Enemy Spawn(Enemy.Type type, float x, float y)
	{
		GameObject enemy = EnemyManager.Instance.spawnedEnemies.Last(e => !e.activeSelf && e.GetComponent<Enemy>().enemyType == type && !e.GetComponent<Enemy>().enemyDestroyed);
		enemy.transform.position = new Vector3(x, y, 0);
		enemy.SetActive(true);
		return enemy.GetComponent<Enemy>();
	}

	protected static void Tap(float x, float y) => Run(FormattableString.Invariant($"down {x} {y}"), "up");

	protected static void Tap(Component c) => Tap(c.transform.position.x, c.transform.position.y);

	protected static void Slide(float x, float y, float toX, float toY) =>
		Run(FormattableString.Invariant($"down {x} {y}"), FormattableString.Invariant($"move {toX} {toY}"), "up");

	protected static string State(string path) => Get<Animator>(path).state;

	/// <summary>Bombs the field until the level is won, or for at most a minute.</summary>
	protected static void WinWithBombs()
	{
		GlobalVariables.money = 100000;
		for (int i = 0; i < 120 && !Get("Canvas/Popups/LevelCompletePopup").activeSelf; i++)
		{
			if (Get<Button>("Canvas/SuperpowersHolder/ButtonBomb").interactable)
				Run("click Canvas/SuperpowersHolder/ButtonBomb");
			Wait(0.5f);
		}
		Assert.True(Get("Canvas/Popups/LevelCompletePopup").activeSelf);
	}
}
