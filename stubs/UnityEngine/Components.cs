// Stand-in for the Unity engine, which is not rebuilt: physics, rendering, sound and animation.
// They hold the state that the host prints; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public abstract bool OverlapPoint(Vector2 point);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 centre = transform.position;
			return Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2;
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
			PlayerLoop.Found<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.enabled && c.OverlapPoint(point));
	}

	public class Material
	{
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetFloat(int nameID, float value) => values[Shader.names[nameID]] = value;
		public void SetColor(string name, Color value) => values[name] = value;
	}

	public static class Shader
	{
		internal static List<string> names = new List<string>();

		public static int PropertyToID(string name)
		{
			if (!names.Contains(name))
				names.Add(name);
			return names.IndexOf(name);
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	// orthographic, looking along z from its position
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => PlayerLoop.Found<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

		float unit => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) =>
			transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;

		/// <summary>
		/// This prints the object's name instead of playing sound, and only when the source is
		/// active and enabled.
		/// </summary>
		public void Play()
		{
			if (isActiveAndEnabled)
				PlayerLoop.Print("sound " + name);
		}
	}

	public static class Gizmos
	{
		/// <summary>
		/// This draws nothing, unlike Unity, which draws a wire box among the Scene view gizmos.
		/// </summary>
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
	}

	// states joined by timed transitions, each taken on a trigger or at once, and optionally
	// sending a message when it ends, as an animation event would
	public class Animator : Behaviour
	{
		public string state = "";
		List<(string from, string trigger, string to, float seconds, string message)> transitions = new List<(string, string, string, float, string)>();
		HashSet<string> triggers = new HashSet<string>();
		(string from, string trigger, string to, float seconds, string message)? running;
		float elapsed;

		public void AddTransition(string from, string trigger, string to, float seconds, string message = null) =>
			transitions.Add((from, trigger, to, seconds, message));

		/// <summary>
		/// This uses string.GetHashCode, which .NET randomizes per process, unlike Unity's hash,
		/// which stays the same for a name across runs. Comparisons within one run still match.
		/// </summary>
		public static int StringToHash(string name) => name.GetHashCode();
		public void SetTrigger(string name) => triggers.Add(name);
		/// <summary>
		/// The layer index is ignored here and in GetCurrentAnimatorStateInfo.
		/// </summary>
		public bool IsInTransition(int layerIndex) => running != null;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + state) };

		internal void Step(float dt)
		{
			if (running == null)
			{
				running = transitions.FirstOrDefault(t => t.from == state && (t.trigger == null || triggers.Contains(t.trigger)));
				if (running.Value.from == null)
					running = null;
				else
					triggers.Remove(running.Value.trigger ?? "");
				elapsed = 0;
				return;
			}
			elapsed += dt;
			if (elapsed < running.Value.seconds)
				return;
			var done = running.Value;
			running = null;
			state = done.to;
			if (done.message != null)
				gameObject.SendMessage(done.message);
		}

		public override string ToString() => running == null ? state : state + "->" + running.Value.to;
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}
