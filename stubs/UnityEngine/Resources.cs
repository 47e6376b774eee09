// Plain stand-in for Unity's Resources: returns what the host registered under a path.
using System;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance) {
			return Engine.resources.Where(r => r.Key == path && systemTypeInstance.IsInstanceOfType(r.Value)).Select(r => r.Value).FirstOrDefault();
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// Every T at the path or under path + "/".
		public static T[] LoadAll<T>(string path) where T : Object {
			return Engine.resources.Where(r => (r.Key == path || r.Key.StartsWith(path + "/")) && r.Value is T).Select(r => (T)r.Value).ToArray();
		}

		public static void UnloadUnusedAssets() { }
	}
}
