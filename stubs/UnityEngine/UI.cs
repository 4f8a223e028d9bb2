// Stand-in for the Unity engine, which is not rebuilt: the UI controls and the event system.
using System;
using System.Linq;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}

	public class Toggle : Behaviour
	{
		public bool isOn = true;
		public Action<bool> onValueChanged;
	}

	public class Button : Behaviour
	{
		public Action onClick;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();

		// over a UI element when an enabled raycast filter takes the pointer's position
		public bool IsPointerOverGameObject() =>
			PlayerLoop.Found<ICanvasRaycastFilter>().Any(f => ((Behaviour)f).enabled && f.IsRaycastLocationValid(Input.mousePosition, Camera.main));
	}
}
