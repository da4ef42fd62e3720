using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

public class EnemyManager : MonoBehaviour
{
	public struct SoundsAndIndex
	{
		public bool shouldContinue;
		public AudioSource sound;
	}

	[HideInInspector]
	public List<SoundsAndIndex> levitatingSounds;
	public static int numberOfProtectorsInGame = 0;
	// The field's sides in world units.
	public static float leftBoundForEnemy = -2.5f;
	public static float rightBoundForEnemy = 2.5f;
	/// <summary>
	/// One prefab per Enemy.Type from Regular to FlyAround, in the enum's order.
	/// </summary>
	public GameObject[] enemyPrefabs;
	public GameObject[] obstaclePrefabs;
	/// <summary>
	/// The level's enemies, inactive until spawned: wave 1's, then wave 2's, then wave 3's.
	/// </summary>
	[HideInInspector]
	public List<GameObject> spawnedEnemies;
	[HideInInspector]
	public int currentWave = 1;
	/// <summary>
	/// The next pool slot to spawn; lessons move it on by hand for the enemies they take.
	/// </summary>
	[HideInInspector]
	public int spawnEnemyIndex;
	[HideInInspector]
	public int numberOfSpawnedEnemies;
	[HideInInspector]
	public int tutorialLevel = -1;
	private int numberOfDoneEnemies;
	private int[] waveSizes = new int[3];
	private int overallLevel;
	private Tutorial tutorial;

	private static EnemyManager instance;

	public static EnemyManager Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
			return instance;
		}
	}

	/// <summary>
	/// Sets the level up before any Start, so that CanvasButtons finds the lesson check done.
	/// </summary>
	void Awake()
	{
		numberOfProtectorsInGame = 0;
		levitatingSounds = new List<SoundsAndIndex>();
		overallLevel = (GlobalVariables.currentWorld - 1) * GlobalVariables.numberOfLevels + GlobalVariables.currentLevel;

		// Children are read by position, as in Tutorial.xml: wave1, wave2, wave3, obstacles.
		TextAsset xmlTextAsset = (TextAsset)Resources.Load("XML/Levels");
		XElement level = XElement.Parse(xmlTextAsset.text).Elements().First(l => int.Parse(l.Attribute("id").Value) == overallLevel);
		List<XElement> children = level.Elements().ToList();

		// A wave is Enemy.Type names joined by '#'.
		spawnedEnemies = new List<GameObject>();
		for (int wave = 0; wave < waveSizes.Length; wave++)
		{
			string[] types = children[wave].Value.Split('#');
			waveSizes[wave] = types.Length;
			foreach (string type in types)
			{
				GameObject enemy = Instantiate(enemyPrefabs[(int)System.Enum.Parse(typeof(Enemy.Type), type)]);
				enemy.SetActive(false);
				spawnedEnemies.Add(enemy);
			}
		}

		// Obstacles are "Prefab#x#y" joined by '_'.
		if (children[3].Value != string.Empty)
		{
			foreach (string obstacle in children[3].Value.Split('_'))
			{
				string[] parts = obstacle.Split('#');
				GameObject prefab = obstaclePrefabs.First(p => p.name == parts[0]);
				Instantiate(prefab, new Vector3(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture), prefab.transform.position.z), Quaternion.identity);
			}
		}

		tutorial = GetComponent<Tutorial>();
		tutorial.LoadXML();
		tutorialLevel = tutorial.CheckIfTutorialLevel(overallLevel) ? overallLevel : -1;
	}

	public void StartWavesAndResetEnemiesNumbers(float delay)
	{
		Invoke("ShowWaveTitle", delay);
	}

	void ShowWaveTitle()
	{
		numberOfSpawnedEnemies = 0;
		numberOfDoneEnemies = 0;
		// The title's clip calls AnimEvents.WaveTitleExit, which resolves the wave.
		GameObject title = CanvasButtons.Instance.transform.Find("WaveTitles/Wave" + currentWave).gameObject;
		title.SetActive(true);
		title.GetComponent<Animator>().Play("WaveTitle");
	}

	public void ResolveWave()
	{
		if (LessonAt("ResolveWaves"))
		{
			// The lesson takes its enemies and resumes the wave itself.
			tutorial.ResolveTutorial(tutorialLevel, "ResolveWaves");
			return;
		}
		if (LessonAt("Superpower"))
		{
			tutorial.ResolveTutorial(tutorialLevel, "Superpower");
		}
		SpawnWaveWithCustomIndex(1f, spawnEnemyIndex);
	}

	private bool LessonAt(string place)
	{
		return tutorialLevel > -1 && !tutorial.tutorialDone && tutorial.currentTutorial.currentPlace == place;
	}

	public void SpawnWaveWithCustomIndex(float delay, int index)
	{
		StartCoroutine(SpawnWave(delay, index));
	}

	IEnumerator SpawnWave(float delay, int index)
	{
		int waveEnd = waveSizes.Take(currentWave).Sum();
		// A slot that a lesson already took (below spawnEnemyIndex) is never spawned twice.
		for (int i = Mathf.Max(index, spawnEnemyIndex); i < waveEnd; i++)
		{
			GameObject enemy = spawnedEnemies[i];
			enemy.transform.position = new Vector3(Random.Range(leftBoundForEnemy, rightBoundForEnemy), enemy.transform.position.y, enemy.transform.position.z);
			enemy.SetActive(true);
			numberOfSpawnedEnemies++;
			spawnEnemyIndex = i + 1;
			yield return new WaitForSeconds(delay);
		}
	}

	/// <summary>
	/// Called once for each enemy of the wave that is done: killed, or through the camera trigger.
	/// </summary>
	public void CheckSlainEnemies()
	{
		numberOfDoneEnemies++;
		if (tutorialLevel > -1 && !tutorial.tutorialDone)
		{
			tutorial.requiredToKill--;
		}
		if (numberOfSpawnedEnemies < waveSizes[currentWave - 1] || numberOfDoneEnemies < numberOfSpawnedEnemies || LessonAt("ResolveWaves"))
			return;

		if (currentWave < waveSizes.Length)
		{
			currentWave++;
			StartWavesAndResetEnemiesNumbers(1f);
		}
		else
		{
			LevelCompleted();
		}
	}

	private void LevelCompleted()
	{
		Player.playingActive = false;
		SoundManager.Instance.Play_LevelCompleted();
		CanvasButtons.Instance.transform.Find("Popups/LevelCompletePopup").gameObject.SetActive(true);

		// levels holds "-1" for a locked level and "0" for an open one; index overallLevel is the next.
		if (overallLevel < GlobalVariables.levels.Length && GlobalVariables.levels[overallLevel].Equals("-1"))
		{
			GlobalVariables.levels[overallLevel] = "0";
			GlobalVariables.allLevels = string.Join("#", GlobalVariables.levels);
			PlayerPrefs.SetString("AllLevels", GlobalVariables.allLevels);
			PlayerPrefs.Save();
		}
		if (tutorialLevel > -1 && tutorial.tutorialDone)
		{
			tutorial.SaveTutorial(tutorialLevel);
		}
		if (overallLevel == GlobalVariables.numberOfWorlds * GlobalVariables.numberOfLevels)
		{
			CanvasButtons.Instance.LoadSceneThroughDoor("LastScene");
		}
	}

	/// <summary>
	/// The spawned enemies still walking the field: active and not destroyed.
	/// </summary>
	public List<Enemy> EnemiesOnField()
	{
		return spawnedEnemies.Where(e => e.activeSelf && !e.GetComponent<Enemy>().enemyDestroyed).Select(e => e.GetComponent<Enemy>()).ToList();
	}

	public void CastShield()
	{
		foreach (Enemy enemy in EnemiesOnField())
		{
			if (!enemy.passedBound && !enemy.stillEarlyForShield && enemy.enemyType != Enemy.Type.Protector && enemy.enemyType != Enemy.Type.TutorialProtector
			    && enemy.enemyType != Enemy.Type.Child && enemy.enemyType != Enemy.Type.FlyAround)
			{
				enemy.shieldOn = true;
				enemy.shield.gameObject.SetActive(true);
			}
		}
	}

	public void RemoveShield()
	{
		foreach (GameObject enemy in spawnedEnemies)
		{
			enemy.GetComponent<Enemy>().shieldOn = false;
			enemy.GetComponent<Enemy>().shield.gameObject.SetActive(false);
		}
	}

	public void FreezePresentEnemiesForTutorial(bool move)
	{
		foreach (Enemy enemy in EnemiesOnField())
		{
			enemy.stopMoving = !move;
		}
	}
}
