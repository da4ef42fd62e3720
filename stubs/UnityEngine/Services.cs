// The engine's stand-in: time, input, settings kept in a file, resources, scenes, the camera,
// sound and the plain renderers, each doing only the plain work that the scripts ask of it.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Scaled time; a timeScale of 0 freezes it.</summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	/// <summary>Mouse button 0 is the finger, fed by the host through Engine.</summary>
	public static class Input
	{
		internal static bool held, down, up;
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount => held ? 1 : 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class Logger
	{
		public bool logEnabled = true;
	}

	public static class Debug
	{
		public static readonly Logger logger = new Logger();
	}

	/// <summary>Settings kept in a file that the host or a test names; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Open(string path)
		{
			file = path;
			values = File.Exists(path)
				? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : string.Empty;
		public static void SetInt(string key, int value) => values[key] = value.ToString();
		public static void SetString(string key, string value) => values[key] = value;
		public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.xml beside the program.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".xml");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public static class Application
	{
		public static string loadedLevelName => Engine.scene;

		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.pendingScene = name;
	}

	public class Camera : Behaviour
	{
		public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));

		/// <summary>The screen is in world units, one to one.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	/// <summary>A source without a clip: it plays for length seconds, or until stopped if it loops.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool loop;
		public float length = 1;
		float startedAt = float.NegativeInfinity;
		bool playing;

		public bool isPlaying => playing && (loop || Engine.unscaledTime < startedAt + length);

		public void Play()
		{
			playing = true;
			startedAt = Engine.unscaledTime;
			Engine.SoundPlayed?.Invoke(this);
		}

		public void Stop() => playing = false;
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class LineRenderer : Component
	{
	}

	public class TrailRenderer : Component
	{
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
