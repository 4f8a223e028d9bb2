// Stand-in for the Unity engine, which is not rebuilt: objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal virtual bool destroyed => false;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => PlayerLoop.Clone(original, null, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => PlayerLoop.Clone(original, position, rotation);
		public static void Destroy(Object obj, float t = 0) => PlayerLoop.Destroy((GameObject)obj, t);
		public static void DontDestroyOnLoad(Object target) => PlayerLoop.Root((target as GameObject) ?? ((Component)target).gameObject).kept = true;
		public static T FindObjectOfType<T>() where T : Object => PlayerLoop.Found<T>().FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type) => PlayerLoop.Found<Object>().Where(type.IsInstanceOfType).ToArray();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool self = true, prefab, kept, gone;
		internal override bool destroyed => gone;

		internal GameObject()
		{
			PlayerLoop.objects.Add(this);
		}

		public GameObject(string name) : this()
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			self = value;
			if (value)
				PlayerLoop.Wake(GetComponentsInChildren<Component>());
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		// a Transform subclass added at once replaces the plain one, as a RectTransform does in Unity
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			foreach (var f in typeof(T).GetFields())
			{
				if (f.GetValue(c) != null)
					continue;
				if (f.FieldType == typeof(string))
					f.SetValue(c, "");
				else if (f.FieldType.IsArray)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType == typeof(Gradient))
					f.SetValue(c, new Gradient());
			}
			if (c is Transform)
				components.Remove(transform);
			Attach(c);
			PlayerLoop.Wake(new Component[] { c });
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			if (c is Transform t)
				transform = t;
			components.Add(c);
			PlayerLoop.components.Add(c);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (var c in components.ToArray())
			{
				var m = PlayerLoop.Method(c.GetType(), methodName);
				if (m == null)
					continue;
				received = true;
				PlayerLoop.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received)
				PlayerLoop.Print("error SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject FindGameObjectWithTag(string tag) =>
			PlayerLoop.objects.FirstOrDefault(o => o.tag == tag && PlayerLoop.Active(o));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool destroyed => gameObject.gone;
		internal bool awake, started;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Copy()
		{
			var c = (Component)MemberwiseClone();
			c.awake = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine>();

		public void StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { body = routine };
			routines.Add(c);
			if (!c.Step())
				routines.Remove(c);
		}

		public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(c => c.body == routine);

		internal override Component Copy()
		{
			var c = (MonoBehaviour)base.Copy();
			c.routines = new List<Coroutine>();
			return c;
		}
	}

	class Coroutine
	{
		internal IEnumerator body;
		int frame;
		float until;

		internal bool ready => PlayerLoop.frame > frame && Time.time >= until;

		// runs to the next yield; false once the routine has ended
		internal bool Step()
		{
			if (!body.MoveNext())
				return false;
			frame = PlayerLoop.frame;
			until = body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public int childCount => children.Count;

		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
		public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
		public void Translate(Vector3 translation) => position += rotation * translation;
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		internal override Component Copy()
		{
			var t = (Transform)base.Copy();
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal }

		public float width;

		public void SetSizeWithCurrentAnchors(Axis axis, float size) => width = size;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
