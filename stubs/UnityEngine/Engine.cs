// Plain stand-in for Unity's player loop: object registry, scenes, Awake/Start/Update, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		internal static int currentScene = -1;
		static int pendingLoad = -1;
		static bool building;

		// ---- objects and components

		internal static void AddObject(GameObject go) {
			go.inScene = currentScene >= 0;
			objects.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type, bool awake) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			components.Add(c);
			foreach (FieldInfo f in SerializedFields(type)) {
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			if (awake) TryAwake(c);
			return c;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		// Public or [SerializeField] instance fields, inherited ones too, as Unity serializes them.
		static List<FieldInfo> SerializedFields(Type type) {
			if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) list.Add(f);
			fieldCache[type] = list;
			return list;
		}

		internal static IEnumerable<GameObject> SceneObjects() {
			return objects.Where(g => !g.destroyed && g.inScene && g.activeInHierarchy);
		}

		internal static List<Object> FindObjectsOfType(Type type) {
			List<Object> list = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type)) {
				list.AddRange(SceneObjects());
				return list;
			}
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed && c.go.inScene && c.go.activeInHierarchy) list.Add(c);
			return list;
		}

		internal static IEnumerable<T> ComponentsOf<T>(GameObject go) {
			return go.components.Where(c => !c.destroyed).OfType<T>();
		}

		// ---- script calls

		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Method(Type type, string name) {
			if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1);
			methodCache[(type, name)] = m;
			return m;
		}

		// Calls a script method by name if the behaviour has one; an exception is printed, not thrown.
		internal static void Call(Component c, string name, object arg = null) {
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (Exception e) {
				LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
		}

		internal static void LogException(Exception e) {
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			string stack = e.StackTrace;
			if (!string.IsNullOrEmpty(stack)) Console.WriteLine(stack.Split('\n')[0].Trim());
		}

		static void TryAwake(Component c) {
			if (building || c.awoken || c.destroyed || !c.go.inScene || !c.go.activeInHierarchy) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		// An object became active (or moved): components under it that waited get Awake now.
		internal static void Activated(GameObject go) {
			if (building || !go.activeInHierarchy) return;
			List<Component> list = new List<Component>();
			CollectTree(go, list);
			foreach (Component c in list) TryAwake(c);
		}

		static void CollectTree(GameObject go, List<Component> list) {
			list.AddRange(go.components);
			foreach (Transform child in go.transform.children) CollectTree(child.gameObject, list);
		}

		static bool Live(Component c) {
			return !c.destroyed && c.go.inScene && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		// ---- frame

		internal static void Frame() {
			Time.Advance();
			for (bool any = true; any; ) {
				any = false;
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
					if (b.awoken && !b.started && Live(b)) {
						b.started = true;
						any = true;
						Call(b, "Start");
					}
			}
			// This stub runs FixedUpdate exactly once per frame; Unity runs it zero, one or
			// several times per frame, depending on how much time has passed.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				if (b.started && Live(b)) Call(b, "FixedUpdate");
			Contacts.Step();
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				if (b.started && Live(b)) Call(b, "Update");
			// No LateUpdate pass follows Update here, unlike Unity's player loop.
			while (pendingDestroy.Count > 0) {
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLoad >= 0) {
				int index = pendingLoad;
				pendingLoad = -1;
				Load(index);
			}
			Input.EndFrame();
		}

		// ---- destroy

		internal static void Destroy(Object obj) {
			// This stub skips a Transform silently; Unity logs an error when asked to destroy one.
			if (obj == null || obj is Transform) return;
			pendingDestroy.Add(obj);
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called when objects go away here, unlike Unity, which calls
		/// them on awoken behaviours before destroying them.
		/// </summary>
		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				DestroyTree(go);
			} else if (obj is Component c) {
				c.destroyed = true;
				c.go.components.Remove(c);
				components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go) {
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			Transform parent = go.transform.parent;
			if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
			foreach (Component c in go.components) {
				c.destroyed = true;
				components.Remove(c);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// ---- scenes

		internal static void LoadLevel(int index) {
			if (index < 0 || index >= scenes.Count) {
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLoad = index;
		}

		internal static void LoadLevel(string name) {
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLoad = index;
		}

		static void Load(int index) {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.inScene && ReferenceEquals(go.transform.parent, null) && !go.dontDestroy) DestroyTree(go);
			currentScene = index;
			building = true;
			try {
				scenes[index].Value();
			} catch (Exception e) {
				LogException(e);
			} finally {
				building = false;
			}
			foreach (Component c in components.ToArray()) TryAwake(c);
		}

		// A registered prefab and its children leave the scene.
		internal static void MakeAsset(GameObject go) {
			go.inScene = false;
			go.isAsset = true;
			foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
		}

		internal static void Reset() {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isAsset) DestroyTree(go);
			pendingDestroy.Clear();
			pendingLoad = -1;
			currentScene = -1;
			building = false;
			Contacts.Clear();
		}

		// ---- instantiate

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject copy = CopyTree(src, null, map, made);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from)
					foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(pair.Value, MapValue(f.GetValue(from), map));
			Transform t = copy.transform;
			t.localPosition = src.transform.position;
			t.localRotation = src.transform.rotation;
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			foreach (Component c in made) TryAwake(c);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made) {
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.tag = src.tag;
			go.active = src.activeSelf;
			if (!ReferenceEquals(parent, null)) go.transform.SetParent(parent, false);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components.ToArray())
				if (!(c is Transform) && !c.destroyed) {
					Component n = AddComponent(go, c.GetType(), false);
					map[c] = n;
					made.Add(n);
				}
			foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map, made);
			return go;
		}

		// Arrays and lists become new containers; references into the copied hierarchy point at the copies.
		static object MapValue(object value, Dictionary<Object, Object> map) {
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a) {
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(MapValue(a.GetValue(i), map), i);
				return n;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) n.Add(MapValue(item, map));
				return n;
			}
			// Any other reference, such as an instance of a [Serializable] class, stays shared
			// between original and copy in this stub, while Unity gives the clone its own copy.
			return value;
		}
	}
}
