// The engine's stand-in: what the engine does by itself and has no public call for — the frame
// step, the scene builders, the finger and the clip events. The host and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>Builds the named scene's objects; set by the host.</summary>
		public static Action<string> SceneBuilder;
		public static Action<string> SceneLoaded;
		public static Action<AudioSource> SoundPlayed;
		public static readonly List<string> Errors = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static float unscaledTime;
		internal static string scene, pendingScene;
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static int frameCount;
		static bool building;

		internal class Timer
		{
			public readonly Object owner;
			public readonly string name;
			public readonly float at;
			public readonly bool unscaled;
			public readonly Action act;

			public Timer(Object owner, string name, float at, bool unscaled, Action act)
			{
				this.owner = owner;
				this.name = name;
				this.at = at;
				this.unscaled = unscaled;
				this.act = act;
			}
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float at;
			public int frame;
			public bool endOfFrame, done;
		}

		/// <summary>A new start: no objects, time 0, and PlayerPrefs read from the named file.</summary>
		public static void Reset(string prefsFile)
		{
			objects.ForEach(g => g.destroyed = true);
			objects.Clear();
			timers.Clear();
			routines.Clear();
			contacts.Clear();
			unscaledTime = 0;
			frameCount = 0;
			scene = pendingScene = null;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.held = Input.down = Input.up = false;
			PlayerPrefs.Open(prefsFile);
		}

		/// <summary>Destroys what wasn't kept with DontDestroyOnLoad, then builds and wakes the scene.</summary>
		public static void Load(string name)
		{
			foreach (GameObject g in objects.Where(g => !g.transform.root.gameObject.kept))
				g.destroyed = true;
			objects.RemoveAll(g => g.destroyed);
			timers.RemoveAll(t => t.owner.Destroyed);
			routines.RemoveAll(r => r.owner.Destroyed);
			scene = name;
			building = true;
			try
			{
				SceneBuilder(name);
			}
			finally
			{
				building = false;
			}
			AwakenAll();
			SceneLoaded?.Invoke(name);
		}

		/// <summary>
		/// One frame: Start, the physics triggers, Update, what the user did in this frame (a
		/// button's click), due invokes and clip events, coroutines, then a scene load.
		/// </summary>
		public static void Step(Action during = null)
		{
			frameCount++;
			unscaledTime += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (Live(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start", null, out _);
				}
			Triggers();
			foreach (MonoBehaviour b in Behaviours())
				if (Live(b) && b.started)
					Call(b, "Update", null, out _);
			Guard(during);
			foreach (Timer t in timers.Where(t => t.at <= (t.unscaled ? unscaledTime : Time.time)).OrderBy(t => t.at).ToList())
				if (timers.Remove(t) && !t.owner.Destroyed)
					Guard(t.act);
			RunRoutines(false);
			RunRoutines(true);
			if (pendingScene != null)
			{
				string next = pendingScene;
				pendingScene = null;
				Load(next);
			}
		}

		public static void Press(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.held = Input.down = true;
			Step();
			Input.down = false;
		}

		/// <summary>Slides the finger to (x, y), a quarter unit a frame.</summary>
		public static void MoveTo(float x, float y)
		{
			Vector2 target = new Vector2(x, y);
			do
			{
				Vector2 from = Input.mousePosition, step = target - from;
				float length = Mathf.Sqrt(step.x * step.x + step.y * step.y);
				Input.mousePosition = length <= 0.25f ? target : from + step * (0.25f / length);
				Step();
			}
			while ((Vector2)Input.mousePosition != target);
		}

		public static void Release()
		{
			Input.held = false;
			Input.up = true;
			Step();
			Input.up = false;
		}

		/// <summary>The clip of an animator's state calls method on its object after some seconds.</summary>
		public static void Clip(Animator animator, string state, float seconds, string method, bool unscaled = false)
		{
			if (!animator.clips.TryGetValue(state, out var events))
				animator.clips[state] = events = new List<(float, string, bool)>();
			events.Add((seconds, method, unscaled));
		}

		/// <summary>A prefab: made like a scene object, but not in the scene until instantiated.</summary>
		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

		/// <summary>A scene object by its path from a root, whether active or not.</summary>
		public static GameObject FindPath(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			// Of roots with the same name, as the instantiated enemies have, an active one first.
			Transform root = SceneObjects().Where(g => g.name == parts[0] && g.transform.parent is null).OrderBy(g => !g.active).FirstOrDefault()?.transform;
			return (parts.Length == 1 ? root : root?.Find(parts[1]))?.gameObject;
		}

		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.prefab);

		static List<MonoBehaviour> Behaviours() => SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static bool Live(Behaviour b) => b.enabled && !b.Destroyed && b.gameObject.activeInHierarchy;

		internal static void AwakenAll()
		{
			if (building)
				return;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.awoken && b.gameObject.activeInHierarchy)
				{
					b.awoken = true;
					Call(b, "Awake", null, out _);
				}
		}

		internal static GameObject Clone(GameObject original, Vector3? position)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			if (position != null)
				copy.transform.position = position.Value;
			// Fields that point inside the copied tree point at the copy.
			foreach (Component component in map.Values.OfType<Component>())
				for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object inCopy))
							field.SetValue(component, inCopy);
			AwakenAll();
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component componentCopy = component.Copy();
				copy.Attach(componentCopy);
				map[component] = componentCopy;
			}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>Calls a script's method by name, private or not, as the engine calls its messages.</summary>
		internal static bool Call(Component target, string method, object argument, out object result)
		{
			result = null;
			MethodInfo found = null;
			for (Type type = target.GetType(); found == null && type != typeof(MonoBehaviour); type = type.BaseType)
				found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
			if (found == null)
				return false;
			ParameterInfo[] parameters = found.GetParameters();
			object[] arguments = null;
			if (parameters.Length == 1)
			{
				Type wanted = parameters[0].ParameterType;
				arguments = new[] { argument == null || wanted.IsInstanceOfType(argument) ? argument : Convert.ChangeType(argument, wanted, CultureInfo.InvariantCulture) };
			}
			try
			{
				result = found.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		/// <summary>As the engine's console: an exception in a script is shown and the frame goes on.</summary>
		internal static void Report(Exception e)
		{
			string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Errors.Add($"{e.GetType().Name}: {e.Message} {where}");
			Console.Error.WriteLine("error: " + Errors.Last());
		}

		static void Guard(Action act)
		{
			try
			{
				act?.Invoke();
			}
			catch (Exception e)
			{
				Report(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
				return null;
			Routine routine = new Routine { owner = owner, body = body, name = name };
			routines.Add(routine);
			Advance(routine);
			return new Coroutine();
		}

		static void Advance(Routine routine)
		{
			bool more = false;
			Guard(() => more = routine.body.MoveNext());
			if (!more)
			{
				routine.done = true;
				return;
			}
			object wait = routine.body.Current;
			routine.frame = frameCount;
			routine.at = wait is WaitForSeconds seconds ? Time.time + seconds.seconds : 0;
			routine.endOfFrame = wait is WaitForEndOfFrame;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
				if (!r.done && r.endOfFrame == endOfFrame && (endOfFrame || r.frame < frameCount && Time.time >= r.at))
					Advance(r);
			routines.RemoveAll(r => r.done);
		}

		internal static void StopInactiveRoutines() => routines.ForEach(r => r.done |= !r.owner.gameObject.activeInHierarchy);

		/// <summary>Overlapping enabled colliders on active objects: enter, stay and exit, on both sides.</summary>
		static void Triggers()
		{
			List<Collider2D> colliders = SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
						now.Add((colliders[i], colliders[j]));
			foreach (var (a, b) in contacts.Where(p => !now.Contains(p)))
			{
				Send(a, b, "OnTriggerExit2D", false);
				Send(b, a, "OnTriggerExit2D", false);
			}
			foreach (var (a, b) in now)
			{
				string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(a, b, message, true);
				Send(b, a, message, true);
			}
			contacts = now;
		}

		static void Send(Collider2D receiver, Collider2D other, string message, bool bothLive)
		{
			if (Live(receiver) && (!bothLive || Live(other)))
				foreach (MonoBehaviour b in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
					Call(b, message, other, out _);
		}
	}
}
