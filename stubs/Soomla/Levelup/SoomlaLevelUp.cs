// Replacement for Soomla LevelUp: the registry of worlds, scores and gates by id, the events, and the mission type.
using System;
using System.Collections.Generic;

namespace Soomla.Levelup {
	public static class SoomlaLevelUp {
		public static bool EnableTimeScale = true;

		private static Dictionary<string, World> worlds = new Dictionary<string, World>();
		private static Dictionary<string, Score> scores = new Dictionary<string, Score>();
		private static Dictionary<string, Gate> gates = new Dictionary<string, Gate>();

		// Registers the whole tree; a new tree replaces the previous one.
		public static void Initialize(World initialWorld) {
			worlds = new Dictionary<string, World>();
			scores = new Dictionary<string, Score>();
			gates = new Dictionary<string, Gate>();
			Register(initialWorld);
		}

		// Deletes the stored state of everything registered so far.
		public static void ClearCurrentState() {
			foreach (World w in worlds.Values) w.ClearState();
			foreach (Score s in scores.Values) s.ClearState();
			foreach (Gate g in gates.Values) g.ClearState();
		}

		internal static World GetWorld(string id) {
			World w;
			return worlds.TryGetValue(id, out w) ? w : null;
		}

		internal static Score GetScore(string id) {
			Score s;
			return scores.TryGetValue(id, out s) ? s : null;
		}

		private static void Register(World world) {
			worlds[world.ID] = world;
			foreach (Score s in world.Scores.Values) scores[s.ID] = s;
			Register(world.Gate);
			foreach (World inner in world.InnerWorldsMap.Values) Register(inner);
		}

		private static void Register(Gate gate) {
			if (gate == null) return;
			gates[gate.ID] = gate;
			GatesListAND list = gate as GatesListAND;
			if (list != null) {
				foreach (Gate g in list.Gates) Register(g);
			}
		}
	}

	public static class LevelUpEvents {
		public static Action<Score> OnScoreRecordReached;
		public static Action<Score> OnLatestScoreChanged;
		public static Action<Level> OnLevelStarted;
		public static Action<Level> OnLevelEnded;
		public static Action<Gate> OnGateOpened;
		public static Action<World> OnWorldCompleted;
		public static Action<Mission> OnMissionCompleted;
	}

	/// <summary>
	/// Empty here: a Soomla mission carries its own rewards and completion state, and this stub
	/// keeps neither.
	/// </summary>
	public class Mission {
	}
}
