// Stand-in for Unity's UI (UnityEngine.UI): Text, Image, Button with its onClick event, Shadow.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Sprite overrideSprite;
		public Color color = Color.white;
	}

	public class Shadow : Behaviour
	{
		public Color effectColor = Color.black;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// Only listeners added with AddListener exist here; Unity's ButtonClickedEvent also runs
		/// listeners wired in the Inspector.
		/// </summary>
		public class ButtonClickedEvent
		{
			readonly List<System.Action> listeners = new List<System.Action>();
			public void AddListener(System.Action call) { listeners.Add(call); }
			public void Invoke() { foreach (System.Action call in listeners.ToArray()) call(); }
		}
	}
}
