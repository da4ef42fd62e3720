// The engine's stand-in: an animator that keeps the state last played. Clips can't be had, so the
// host names the methods each state's clip calls and when (Engine.Clip); Play schedules those calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1;
		internal Dictionary<string, List<(float seconds, string method, bool unscaled)>> clips = new Dictionary<string, List<(float, string, bool)>>();
		internal Dictionary<string, bool> bools = new Dictionary<string, bool>();

		/// <summary>The state last played.</summary>
		public string state { get; private set; }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0)
		{
			state = stateName;
			// A new state's clip replaces the old one's pending events.
			Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this));
			if (clips.TryGetValue(stateName, out var events))
				foreach (var (seconds, method, unscaled) in events)
					Engine.timers.Add(new Engine.Timer(this, method, (unscaled ? Engine.unscaledTime : Time.time) + seconds / speed, unscaled, () =>
					{
						if (gameObject.activeInHierarchy)
							gameObject.SendMessage(method);
					}));
		}

		public void SetBool(string name, bool value) => bools[name] = value;

		internal override Component Copy()
		{
			Animator copy = (Animator)base.Copy();
			copy.bools = new Dictionary<string, bool>(bools);
			return copy;
		}
	}
}
