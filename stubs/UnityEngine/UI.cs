// The engine's stand-in: the UI components that the scripts use, with blank placeholder art.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>The handlers a scene ties to the button, run when it is clicked.</summary>
		public class ButtonClickedEvent
		{
			readonly List<Action> handlers = new List<Action>();
			public void AddListener(Action handler) => handlers.Add(handler);
			public void Invoke() => handlers.ForEach(h => h());
		}
	}
}
