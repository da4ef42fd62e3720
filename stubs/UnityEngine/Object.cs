// The engine's stand-in: objects, components, the scene tree and the script messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		internal virtual bool Destroyed => false;

		// As in the engine, a destroyed object compares equal to null.
		static bool IsNull(Object o) => o is null || o.Destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Only GameObject originals work here; passing a component fails the cast, where Unity
		/// would clone that component's whole object.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject copy = Engine.Clone((GameObject)(Object)original, position);
			copy.transform.rotation = rotation;
			return (T)(Object)copy;
		}

		// The object and its children are gone at once, not at the frame's end as in the engine.
		public static void Destroy(Object target)
		{
			// A component passed in fails this cast, while Unity would remove only that component.
			GameObject g = (GameObject)target;
			g.destroyed = true;
			foreach (Transform child in g.transform.children)
				Destroy(child.gameObject);
		}

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

		public static Object FindObjectOfType(Type type) =>
			Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, destroyed, kept, prefab;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		internal override bool Destroyed => destroyed;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (value)
				Engine.AwakenAll();
			else
				Engine.StopInactiveRoutines();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			Engine.AwakenAll();
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public bool CompareTag(string value) => tag == value;

		/// <summary>
		/// Matches the object name only; Unity also accepts a slash path.
		/// </summary>
		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(behaviour, methodName, value, out _);
			if (!received)
				Engine.Report(new MissingMethodException($"SendMessage {methodName} has no receiver on {name}"));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool Destroyed => gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string value) => gameObject.CompareTag(value);
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}

		public void Invoke(string methodName, float time) =>
			Engine.timers.Add(new Engine.Timer(this, methodName, Time.time + time, false, () => Engine.Call(this, methodName, null, out _)));

		public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName) =>
			Engine.Call(this, methodName, null, out object routine) ? Engine.StartRoutine(this, (IEnumerator)routine, methodName) : null;

		public void StopCoroutine(string methodName) =>
			Engine.routines.ForEach(r => r.done |= ReferenceEquals(r.owner, this) && r.name == methodName);
	}

	public sealed class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Sums the parents' positions only and ignores their rotation and scale, both of which
			// Unity applies.
			get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform is null ? value : value - parentTransform.position;
		}

		public Transform root => parentTransform is null ? this : parentTransform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void Translate(Vector3 translation) => position += translation;

		// Finds by a slash path among the children, whether active or not.
		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
				if ((found = found.children.FirstOrDefault(c => c.name == part)) is null)
					return null;
			return found;
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public class HideInInspector : Attribute
	{
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame
	{
	}
}
