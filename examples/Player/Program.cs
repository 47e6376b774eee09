// The console Player: loads the menu, then runs commands typed one a line on standard input until end of input or quit.
using System;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static void Main(string[] args) {
			Host.PrefsFile = args.Length > 0 ? args[0] : "playerprefs.txt";
			if (args.Length > 1) {
				string[] size = args[1].Split('x');
				Host.SetScreen(int.Parse(size[0]), int.Parse(size[1]));
			}
			Scenes.Register();
			Application.LoadLevel("menu");
			// The first frame loads the menu, the second starts it, as Unity shows a scene only once it has started.
			Host.Frame();
			Host.Frame();
			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
				Commands.Run(line);
			// End of input closes the game as quitting would, so PlayerPrefs are written.
			if (!Host.QuitRequested) Application.Quit();
		}
	}
}
