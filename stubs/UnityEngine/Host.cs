// Plain stand-in for Unity's editor and player side: the host registers scenes and assets and drives frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		// Scene index = order of registration.
		public static void AddScene(string name, Action build) {
			Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		// A GameObject given here (with its children) leaves the scene: no Find sees it, its scripts never run.
		public static void AddResource(string path, Object asset) {
			Engine.resources.Add(new KeyValuePair<string, Object>(path, asset));
			if (asset is GameObject go) Engine.MakeAsset(go);
		}

		// One frame: Start, FixedUpdate, physics, Update, pending Destroys, pending scene load.
		public static void Frame() { Engine.Frame(); }

		// key / mouseDown / mouseUp hold for the next frame only; mousePosition stays.
		public static void SetInput(KeyCode key, bool mouseDown, bool mouseUp, Vector3 mousePosition) {
			Input.Set(key, mouseDown, mouseUp, mousePosition);
		}

		public static void SetScreen(int width, int height) { Screen.Set(width, height); }

		// Setting it loads that file if it exists; PlayerPrefs.Save and Application.Quit write it.
		public static string PrefsFile {
			get { return PlayerPrefs.file; }
			set {
				PlayerPrefs.file = value;
				PlayerPrefs.Load();
			}
		}

		public static bool QuitRequested { get; internal set; }

		// For tests: every object goes at once; registered scenes and resources stay.
		public static void Reset() {
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.file = null;
			Time.Reset();
			Input.Reset();
			Social.Active = new SocialPlatforms.Local();
			QuitRequested = false;
			Screen.Set(1280, 720);
		}
	}
}
