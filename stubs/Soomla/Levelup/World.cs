// Replacement for Soomla LevelUp: a world holds inner worlds, scores and a gate; completion is stored in PlayerPrefs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Levelup {
	public class World {
		public string ID { get; private set; }
		public Gate Gate { get; set; }
		public Dictionary<string, Score> Scores { get; private set; }
		public Dictionary<string, World> InnerWorldsMap { get; private set; }

		public List<World> InnerWorldsList {
			get { return InnerWorldsMap.Values.ToList(); }
		}

		// Missions are accepted but not kept: nothing in the game uses them.
		public World(string id, Gate gate, Dictionary<string, World> innerWorlds, Dictionary<string, Score> scores, List<Mission> missions) {
			ID = id;
			Gate = gate;
			InnerWorldsMap = innerWorlds != null ? new Dictionary<string, World>(innerWorlds) : new Dictionary<string, World>();
			Scores = scores != null ? new Dictionary<string, Score>(scores) : new Dictionary<string, Score>();
		}

		public void AddInnerWorld(World world) {
			InnerWorldsMap[world.ID] = world;
		}

		public void AddScore(Score score) {
			Scores[score.ID] = score;
		}

		public World GetInnerWorldAt(int index) {
			if (index < 0 || index >= InnerWorldsMap.Count) return null;
			return InnerWorldsMap.Values.ElementAt(index);
		}

		// Each level gets its own copies of the template scores ("<levelId>_<templateId>"), so
		// records are kept per level. The gate and mission templates are not copied (the game
		// passes none).
		public void BatchAddLevelsWithTemplates(int numLevels, Gate gateTemplate, List<Score> scoreTemplates, List<Mission> missionTemplates) {
			for (int k = 1; k <= numLevels; k++) {
				Level level = new Level(ID + "_level" + k);
				if (scoreTemplates != null) {
					foreach (Score t in scoreTemplates) {
						level.AddScore(new Score(level.ID + "_" + t.ID, t.Name, t.HigherBetter));
					}
				}
				AddInnerWorld(level);
			}
		}

		public bool CanStart() {
			return Gate == null || Gate.IsOpen();
		}

		public bool IsCompleted() {
			return PlayerPrefs.HasKey(CompletedKey);
		}

		public void SetCompleted(bool completed) {
			if (completed) {
				PlayerPrefs.SetString(CompletedKey, "true");
				LevelUpEvents.OnWorldCompleted?.Invoke(this);
			} else {
				PlayerPrefs.DeleteKey(CompletedKey);
			}
		}

		public void SetScoreValue(string scoreId, double value) {
			Scores[scoreId].SetTempScore(value);
		}

		public void ResetScores(bool save) {
			foreach (Score s in Scores.Values) {
				s.Reset(save);
			}
		}

		internal virtual void ClearState() {
			PlayerPrefs.DeleteKey(CompletedKey);
		}

		private string CompletedKey {
			get { return "soomla.levelup.worlds." + ID + ".completed"; }
		}
	}
}
