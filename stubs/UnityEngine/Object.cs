// Plain stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int id;
		string objectName = "";
		internal bool destroyed;

		public Object() { id = nextId++; }

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) {
			if (other == null) return IsNull(this);
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		// Marks the root of the object's hierarchy so scene loads keep it.
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!ReferenceEquals(go, null)) go.transform.root.gameObject.dontDestroy = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, isAsset, dontDestroy, active = true;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, Type.EmptyTypes) { }

		// typeof(RectTransform) among the types gives the object a RectTransform.
		public GameObject(string name, params Type[] components) {
			this.name = name;
			Engine.AddObject(this);
			components = components ?? Type.EmptyTypes;
			bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
			tr = (Transform)Engine.AddComponent(this, rect ? typeof(RectTransform) : typeof(Transform), false);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) Engine.AddComponent(this, t, true);
		}

		public Transform transform { get { return tr; } }

		/// <summary>
		/// Any string is accepted here. Unity throws when it is given a tag that is not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (ReferenceEquals(tr.parent, null) || tr.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Deactivating only clears the flag, so no OnDisable runs, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			if (value) Engine.Activated(this);
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (!c.destroyed && c is T t) return t;
			return default(T);
		}

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() {
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
		}

		public T GetComponentInParent<T>() {
			for (Transform t = tr; !ReferenceEquals(t, null); t = t.parent) {
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T), true); }

		/// <summary>
		/// This matches the whole name only. Unity reads a '/' in the name as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.SceneObjects().FirstOrDefault(g => g.name == name); }

		public static GameObject FindGameObjectWithTag(string tag) { return Engine.SceneObjects().FirstOrDefault(g => g.tag == tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.SceneObjects().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain flag: changing it calls no OnEnable or OnDisable, which Unity does for scripts
		/// on active objects.
		/// </summary>
		[field: SerializeField] public bool enabled { get; set; } = true;
	}

	// Scripts derive from this; their Awake/Start/Update/... are found by reflection (see Engine).
	public class MonoBehaviour : Behaviour
	{
	}
}
