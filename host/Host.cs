// The host: does the engine's part. It starts the game at Intro, prints each scene loaded and each
// sound played, and runs the frames as the user's commands, one a line, ask.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Printed for an unknown command, and for any line whose words fail to parse or are too few.
	/// </summary>
	const string Usage = "commands: wait S | down X Y | move X Y | up | click PATH | send PATH METHOD [ARG] | show PATH | level W L | load SCENE";

	public static void Main(string[] args)
	{
		// The prefs file comes from the arguments only when they are exactly "--prefs FILE"; any
		// other argument list falls back to playerprefs.txt beside the program.
		string prefs = args.Length == 2 && args[0] == "--prefs" ? args[1] : Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
		Engine.SceneLoaded = scene => Console.WriteLine("scene " + scene);
		Engine.SoundPlayed = sound => Console.WriteLine("sound " + sound.name);
		Start(prefs);
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
		// As the engine does when the program quits.
		PlayerPrefs.Save();
	}

	/// <summary>A new start at Intro, with PlayerPrefs kept in the named file.</summary>
	public static void Start(string prefsFile)
	{
		Engine.Reset(prefsFile);
		Engine.SceneBuilder = Scenes.Build;
		Engine.Load("Intro");
	}

	public static void Run(string line)
	{
		// Empty entries are dropped, so repeated spaces are harmless, and a blank line gives no
		// words and falls to the null case.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words.FirstOrDefault())
			{
				case null:
					break;
				case "wait":
					// Seconds become whole frames by rounding: if FrameTime were 0.02, "wait 0.5"
					// would step 25 frames; zero, negative or very small waits step none.
					for (int frames = (int)Math.Round(Number(words[1]) / Engine.FrameTime); frames > 0; frames--)
						Engine.Step();
					break;
				case "down":
					Engine.Press(Number(words[1]), Number(words[2]));
					break;
				case "move":
					Engine.MoveTo(Number(words[1]), Number(words[2]));
					break;
				case "up":
					Engine.Release();
					break;
				case "click":
					Button button = Find(words[1]).GetComponent<Button>();
					// Refused unless the object has a Button that is active in the hierarchy and
					// interactable.
					if (button == null || !button.gameObject.activeInHierarchy || !button.interactable)
						Console.WriteLine("not clickable: " + words[1]);
					else
						Engine.Step(button.onClick.Invoke);
					break;
				case "send":
					GameObject target = Find(words[1]);
					// The optional fourth word is the message's argument; without it the message
					// gets null.
					Engine.Step(() => target.SendMessage(words[2], words.ElementAtOrDefault(3)));
					break;
				case "show":
					Console.WriteLine(Show(words[1]));
					break;
				case "level":
					// Stands for the main menu's level choice.
					GlobalVariables.currentWorld = int.Parse(words[1]);
					GlobalVariables.currentLevel = int.Parse(words[2]);
					// Sets the choice only; nothing loads until a later load of LoadingScene,
					// which then goes on to GameScene.
					LoadingScene.sceneToLoad = "GameScene";
					break;
				case "load":
					if (Scenes.Names.Contains(words[1]))
						Engine.Load(words[1]);
					else
						Console.WriteLine("no scene " + words[1] + "; scenes: " + string.Join(", ", Scenes.Names));
					break;
				default:
					Console.WriteLine(Usage);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.WriteLine(e is ArgumentException ? e.Message : Usage);
		}
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static GameObject Find(string path) => Engine.FindPath(path) ?? throw new ArgumentException("no object " + path);

	/// <summary>
	/// Starts with activity and position, then appends one part for each known component present;
	/// for the lives number at a level's start the tail is ', text "3"'.
	/// </summary>
	static string Show(string path)
	{
		GameObject g = Find(path);
		string shown = $"{path}: active {g.activeInHierarchy}, position {g.transform.position}";
		if (g.GetComponent<Text>() is Text text)
			shown += $", text \"{text.text}\"";
		if (g.GetComponent<TextMesh>() is TextMesh textMesh)
			shown += $", text \"{textMesh.text}\"";
		if (g.GetComponent<Image>() is Image image)
			shown += $", fill {image.fillAmount:F2}";
		if (g.GetComponent<Animator>() is Animator animator)
			shown += $", state {animator.state ?? "none"}";
		if (g.GetComponent<Button>() is Button button)
			shown += $", interactable {button.interactable}";
		if (g.GetComponent<Enemy>() is Enemy enemy)
			shown += $", {enemy.enemyType} health {enemy.health}" + (enemy.enemyDestroyed ? " killed" : "");
		return shown;
	}
}
