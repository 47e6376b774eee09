// Test helpers: a fresh run of the game as the Player starts it, the Player's commands with what they print,
// and short ways to reach the game's objects.
using System;
using System.IO;
using Soomla.Levelup;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	// The tests expect the English texts whatever the machine's language is.
	static Play() { Environment.SetEnvironmentVariable("LANGUAGE", "en_US.UTF-8"); }

	// level_1 of the Player's layout: the taps that win it, and one that misses (see examples/Player/Scenes.cs).
	public static string[] Win(int n = 1) { return new[] { "load level_" + n, "frames 28", "tap", "frames 89", "tap", "frames 200" }; }
	public static string[] Miss(int n = 1) { return new[] { "load level_" + n, "frames 10", "tap", "frames 150" }; }

	// A new run: no objects, empty PlayerPrefs (or those of the file), no event handlers left from an earlier
	// run, the market unpaid; then the Player's scenes and the menu, as examples/Player starts.
	public static void Fresh(string prefsFile = null, int width = 1280, int height = 720) {
		Host.Reset();
		Host.SetScreen(width, height);
		StoreEvents.OnCurrencyBalanceChanged = null;
		StoreEvents.OnGoodBalanceChanged = null;
		StoreEvents.OnItemPurchased = null;
		StoreEvents.OnMarketPurchase = null;
		LevelUpEvents.OnScoreRecordReached = null;
		LevelUpEvents.OnLatestScoreChanged = null;
		LevelUpEvents.OnLevelStarted = null;
		LevelUpEvents.OnLevelEnded = null;
		LevelUpEvents.OnGateOpened = null;
		LevelUpEvents.OnWorldCompleted = null;
		LevelUpEvents.OnMissionCompleted = null;
		Billing.SetPaid(false);
		if (prefsFile != null) Host.PrefsFile = prefsFile;
		Player.Scenes.Register();
		Application.LoadLevel("menu");
		Host.Frame();
		Host.Frame();
	}

	// Runs the Player's commands and returns what was printed meanwhile.
	public static string Run(params string[] commands) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			foreach (string command in commands) Player.Commands.Run(command);
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static global G { get { return GameObject.Find("global").GetComponent<global>(); } }

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static string Text(string name) { return Get<Text>(name).text; }

	public static int Balance(string itemId) { return StoreInventory.GetItemBalance(itemId); }

	public static Level Level(int season, int level) {
		return (Level)G.mainWorld.GetInnerWorldAt(season - 1).GetInnerWorldAt(level - 1);
	}

	public static string TempFile() {
		string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		return path;
	}
}
