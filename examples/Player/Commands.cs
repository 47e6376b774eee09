// The console Player's commands: runs one typed command (frames, input, clicks, dialogs, show) and prints what it did.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VoxelBusters.NativePlugins;
using Soomla.Store;

namespace Player
{
	/// <summary>
	/// Each command takes its argument from the rest of the line. Only frames, key, mousedown,
	/// mousemove, mouseup and press advance the game by calling Host.Frame. The others act on the
	/// objects that exist now and run no frame.
	/// </summary>
	public static class Commands
	{
		public static void Run(string line) {
			// The split makes at most two parts, so the argument stays whole: "press some name"
			// passes "some name". The second part can still begin with spaces when words are split
			// by several, which is why the argument is trimmed.
			string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			string cmd = words[0];
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			string echo = "> " + line.Trim() + ": ";
			// This is read before the command so that the check at the end can print a scene that
			// the command's frames loaded.
			string before = Scenes.Name(Application.loadedLevel);

			switch (cmd) {
			case "frames":
				int n;
				// A negative number parses and runs no frames.
				if (!int.TryParse(arg, out n)) { Console.WriteLine(echo + "needs a number"); return; }
				Console.WriteLine(echo + "running " + n + " frames");
				// The loop stops early once a frame has requested quit, so the remaining frames
				// are not run.
				for (int i = 0; i < n && !Host.QuitRequested; i++) Host.Frame();
				break;
			case "load":
				Console.WriteLine(echo + "loading at the end of the next frame");
				Application.LoadLevel(arg);
				break;
			case "click":
				Click(arg, echo);
				break;
			case "tap":
				GameObject screen = GameObject.Find("screen");
				// In level scenes the object named screen sits under screenarea, which holds the
				// EventTrigger. Without that object or a parent, nothing can be tapped.
				EventTrigger trigger = screen != null && screen.transform.parent != null ? screen.transform.parent.GetComponent<EventTrigger>() : null;
				if (trigger == null) {
					Console.WriteLine(echo + "no active screen button");
				} else {
					Console.WriteLine(echo + "tapped");
					// The pointer-down is sent at once and no frame runs, so the game reacts only
					// on a later frames command.
					trigger.OnPointerDown(new PointerEventData(null));
				}
				break;
			case "key":
				if (arg != "escape") { Console.WriteLine(echo + "only escape is known"); return; }
				Console.WriteLine(echo + "one frame with Escape");
				// Escape is held for this single frame with both mouse flags false, and the
				// pointer stays at its current position.
				Host.SetInput(KeyCode.Escape, false, false, Input.mousePosition);
				Host.Frame();
				break;
			case "mousedown":
			case "mousemove":
			case "mouseup":
				string[] xy = arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				float x, y;
				// Both numbers must parse. "mousedown 10" and "mousedown a b" print the usage and
				// run no frame.
				if (xy.Length != 2 || !float.TryParse(xy[0], out x) || !float.TryParse(xy[1], out y)) { Console.WriteLine(echo + "needs X Y"); return; }
				Console.WriteLine(echo + "one frame");
				Mouse(cmd, new Vector3(x, y, 0f));
				break;
			case "press":
				GameObject go = GameObject.Find(arg);
				if (go == null || Camera.main == null) { Console.WriteLine(echo + "no active object " + arg + (Camera.main == null ? " or no camera" : string.Empty)); return; }
				// The result is in pixels from the bottom-left corner. z holds the distance from
				// the camera, and it is zeroed so the point can serve as a mouse position.
				Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
				p.z = 0f;
				// A point outside 0..Screen.width or 0..Screen.height is refused and no frame
				// runs.
				if (p.x < 0f || p.y < 0f || p.x > Screen.width || p.y > Screen.height) { Console.WriteLine(echo + "off screen at (" + p.x.ToString("0") + ", " + p.y.ToString("0") + ")"); return; }
				Console.WriteLine(echo + "mousedown and mouseup at (" + p.x.ToString("0") + ", " + p.y.ToString("0") + ")");
				Mouse("mousedown", p);
				// The mouseup frame is skipped when the mousedown frame requested quit.
				if (!Host.QuitRequested) Mouse("mouseup", p);
				break;
			case "answer":
				Console.WriteLine(echo + "pressing");
				if (!NPBinding.UI.Press(arg)) Console.WriteLine("no open dialog has that button");
				break;
			case "adclick":
				Console.WriteLine(echo + "banner click reported");
				Heyzap.HZBannerAd.ReportClick();
				break;
			case "show":
				Console.WriteLine(echo);
				Show();
				break;
			case "quit":
				Console.WriteLine(echo + "quitting");
				Application.Quit();
				break;
			default:
				Console.WriteLine(echo + "unknown command");
				// Unknown commands return here, so they never reach the scene-change check below.
				return;
			}

			// Only frames load scenes, so a changed scene is printed after the command that ran them.
			string scene = Scenes.Name(Application.loadedLevel);
			if (scene != before) Console.WriteLine("scene: " + scene);
		}

		/// <summary>
		/// mousedown sets only the down flag and mouseup only the up flag. mousemove sets neither,
		/// so its frame only moves the pointer.
		/// </summary>
		static void Mouse(string what, Vector3 position) {
			Host.SetInput(KeyCode.None, what == "mousedown", what == "mouseup", position);
			Host.Frame();
		}

		static void Click(string name, string echo) {
			foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>()) {
				Button button = s as Button;
				Toggle toggle = s as Toggle;
				// Only a Button or Toggle with exactly this name counts. The first match in
				// FindObjectsOfType order is the one clicked, and any others with the same name
				// are never reached.
				if (s.name != name || (button == null && toggle == null)) continue;
				Console.WriteLine(echo + (s.IsInteractable() ? "clicked" : "not interactable, ignored"));
				// The event is sent even when the control is not interactable. The printed message
				// relies on Button and Toggle ignoring clicks in that state.
				if (button != null) button.OnPointerClick(new PointerEventData(null));
				else toggle.OnPointerClick(new PointerEventData(null));
				return;
			}
			Console.WriteLine(echo + "no active button or toggle of that name");
		}

		static void Show() {
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
				Console.WriteLine(t.name + ": " + t.text);
			foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
				Console.WriteLine((t.transform.parent != null ? t.transform.parent.name + "/" : string.Empty) + t.name + ": " + t.text);
			GameObject g = GameObject.Find("global");
			global gl = g != null ? g.GetComponent<global>() : null;
			Console.WriteLine("scene: " + Scenes.Name(Application.loadedLevel) + ", screen: " + (gl != null ? gl.currentScreen.ToString() : "-"));
			string diamonds;
			// Any exception from the store query prints "-", so show never ends the command loop.
			try {
				diamonds = StoreInventory.GetItemBalance("diamond_currency_ID").ToString();
			} catch (Exception) {
				diamonds = "-";
			}
			Console.WriteLine("diamonds: " + diamonds);
		}
	}
}
