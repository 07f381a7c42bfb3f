// Stand-in for the Unity engine: objects, components, transforms and the life cycle of behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		string nameField;
		internal bool destroyed;

		public virtual string name { get { return nameField; } set { nameField = value; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// The clone keeps the original's name, whereas Unity adds "(Clone)". MemberwiseClone
		/// copies every field, whereas Unity copies only serialized ones.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject go = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject clone = go.CloneTree(null, map);
			foreach (var c in map.Values.OfType<Component>().ToList()) c.RemapFields(map);
			clone.Refresh();
			return (T)map[original];
		}

		/// <summary>
		/// Destruction happens at once, whereas Unity defers it to the end of the frame. A
		/// component destroyed on its own gets OnDisable but not the OnDestroy that Unity sends.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (t > 0) Host.Later(t, () => Destroy(obj));
			else if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c && c) { c.gameObject.components.Remove(c); (c as Behaviour)?.Sync(false); c.destroyed = true; }
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;
		public Transform transform;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			// Every new GameObject gets a RectTransform, whereas Unity gives it a plain Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Refresh();
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Refresh();
			return c;
		}

		// Runs Awake, OnEnable and OnDisable wherever the active state in the hierarchy changed.
		internal void Refresh()
		{
			if (isAsset || destroyed) return;
			foreach (var b in components.OfType<Behaviour>().ToList()) b.Sync(activeInHierarchy);
			foreach (var t in transform.children.ToList()) t.gameObject.Refresh();
		}

		internal void MarkAsset()
		{
			isAsset = true;
			all.Remove(this);
			foreach (var t in transform.children) t.gameObject.MarkAsset();
		}

		internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
		{
			var clone = new GameObject(name) { active = active };
			map[this] = clone;
			map[transform] = clone.transform;
			clone.transform.parentField = parent;
			parent?.children.Add(clone.transform);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localScale = transform.localScale;
			foreach (var c in components.Where(c => !(c is Transform)))
			{
				var copy = c.Copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (var t in transform.children) t.gameObject.CloneTree(clone.transform, map);
			return clone;
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			foreach (var t in transform.children.ToList()) t.gameObject.DestroyTree();
			active = false;
			Refresh();
			foreach (var b in components.OfType<MonoBehaviour>()) if (b.awoken) b.Send("OnDestroy");
			destroyed = true;
			all.Remove(this);
			transform.parentField?.children.Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal Component Copy()
		{
			var c = (Component)MemberwiseClone();
			if (c is Behaviour b) b.awoken = b.live = false;
			if (c is MonoBehaviour m) { m.coroutines = new List<Coroutine>(); m.started = false; }
			return c;
		}

		// Fields that point inside the original point at the clone's parts; UI events are new.
		internal void RemapFields(Dictionary<object, object> map)
		{
			for (var t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(this, mapped);
					else if (v is UnityEventBase) f.SetValue(this, Activator.CreateInstance(v.GetType()));
				}
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parentField;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentField; }
			set
			{
				parentField?.children.Remove(this);
				parentField = value;
				value?.children.Add(this);
				gameObject.Refresh();
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector3 anchoredPosition3D;
	}

	public class Behaviour : Component
	{
		bool enabledField = true;
		internal bool awoken, live;

		public bool enabled
		{
			get { return enabledField; }
			set { enabledField = value; Sync(gameObject.activeInHierarchy); }
		}

		internal void Sync(bool on)
		{
			if (gameObject.isAsset) return;
			if (on && !awoken) { awoken = true; Send("Awake"); }
			bool want = on && enabledField && gameObject.activeInHierarchy && !destroyed;
			if (want && !live) { live = true; Send("OnEnable"); }
			else if (!want && live)
			{
				live = false;
				Send("OnDisable");
				if (!gameObject.activeInHierarchy && this is MonoBehaviour mb) mb.StopAllCoroutines();
			}
		}

		// Calls a message method such as Awake or Update, logging what it throws as the engine does.
		internal void Send(string message)
		{
			for (var t = GetType(); t != null && t != typeof(Behaviour); t = t.BaseType)
			{
				var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (m == null) continue;
				// The return value is dropped, so a Start written as an IEnumerator never runs its
				// body, whereas Unity runs it as a coroutine.
				try { m.Invoke(this, null); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = this };
			coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in coroutines) c.done = true;
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			Host.Later(time, () => { if (this) Send(methodName); });
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		float resumeAt;
		int yieldFrame;

		internal bool Ready()
		{
			if (wait is WaitForSeconds) return Time.time >= resumeAt;
			if (wait is WWW w) return w.isDone;
			if (wait is AsyncOperation op) return op.isDone;
			if (wait is Coroutine c) return c.done;
			// Any other yielded value resumes on the next frame, including a nested IEnumerator,
			// which Unity would run as a nested coroutine.
			return Time.frameCount > yieldFrame;
		}

		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { done = true; owner.coroutines.Remove(this); return; }
			wait = routine.Current;
			yieldFrame = Time.frameCount;
			if (wait is WaitForSeconds s) resumeAt = Time.time + s.seconds;
		}
	}

	public class HideInInspector : Attribute { }
}
