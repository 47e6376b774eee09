// Plain stand-in for Unity's PlayerPrefs: kept in memory, written to the host's file (one "key<TAB>value" a line).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		internal static string file;

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) {
			return values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { values[key] = value; }

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteKey(string key) { values.Remove(key); }

		public static void DeleteAll() { values.Clear(); }

		/// <summary>
		/// Without a file set nothing is stored, unlike Unity, which always writes to its platform
		/// storage.
		/// </summary>
		public static void Save() {
			if (string.IsNullOrEmpty(file)) return;
			File.WriteAllLines(file, values.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}

		internal static void Load() {
			if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
			values.Clear();
			foreach (string line in File.ReadAllLines(file)) {
				int tab = line.IndexOf('\t');
				if (tab < 0) continue;
				values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
		}

		static string Unescape(string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
			}
			return b.ToString();
		}
	}
}
