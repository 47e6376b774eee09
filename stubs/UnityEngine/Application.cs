// Plain stand-in for Unity's Application, Screen, QualitySettings, Time, Debug, Gizmos and attributes.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unity's SystemLanguage lists many more languages; this stub has only these four.
	/// </summary>
	public enum SystemLanguage
	{
		Belarusian,
		English,
		Russian,
		Ukrainian
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.currentScene; } }

		public static string loadedLevelName { get { return Engine.currentScene >= 0 ? Engine.scenes[Engine.currentScene].Key : ""; } }

		// Loads at the end of the frame.
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static void LoadLevel(int index) { Engine.LoadLevel(index); }

		public static void Quit() {
			foreach (Component c in Engine.components.ToArray())
				if (!c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy) Engine.Call(c, "OnApplicationQuit");
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}

		/// <summary>
		/// Always "1.0" in this stub; Unity returns the version set in the Player Settings.
		/// </summary>
		public static string version { get { return "1.0"; } }

		// The Player always plays; there is no edit mode.
		public static bool isPlaying { get { return true; } }

		// From the process's language: ru, uk and be are kept, everything else is English.
		public static SystemLanguage systemLanguage {
			get {
				string lang = null;
				foreach (string name in new[] { "LANGUAGE", "LC_ALL", "LC_MESSAGES", "LANG" }) {
					string v = Environment.GetEnvironmentVariable(name);
					if (!string.IsNullOrEmpty(v)) { lang = v; break; }
				}
				if (lang == null) lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				lang = lang.ToLowerInvariant();
				if (lang.StartsWith("ru")) return SystemLanguage.Russian;
				if (lang.StartsWith("uk")) return SystemLanguage.Ukrainian;
				if (lang.StartsWith("be")) return SystemLanguage.Belarusian;
				return SystemLanguage.English;
			}
		}

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// This stub only prints the address to the console; Unity opens it in the system's
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// This stub fixes it at 1280 by 720 unless Set is called; Unity reports the real screen or
		/// window size.
		/// </summary>
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		internal static void Set(int w, int h) {
			width = w;
			height = h;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	// Each frame is 0.02 s of unscaled time; scaled time follows timeScale.
	public static class Time
	{
		static double scaled, unscaled;

		public static float time { get { return (float)scaled; } }
		public static float deltaTime { get; private set; } = 0.02f;
		public static float unscaledTime { get { return (float)unscaled; } }
		public static float fixedTime { get { return (float)scaled; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance() {
			deltaTime = 0.02f * timeScale;
			scaled += deltaTime;
			unscaled += 0.02;
		}

		internal static void Reset() {
			scaled = 0;
			unscaled = 0;
			timeScale = 1f;
			deltaTime = 0.02f;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }

		/// <summary>
		/// This stub prints to standard output just like Log; Unity marks the message as an error.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }

		/// <summary>
		/// This stub draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class HideInInspector : Attribute
	{
	}

	public class SerializeField : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public readonly float min, max;

		public RangeAttribute(float min, float max) {
			this.min = min;
			this.max = max;
		}
	}
}
