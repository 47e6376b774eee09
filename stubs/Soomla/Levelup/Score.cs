// Replacement for Soomla LevelUp: a score with a temporary value, and its latest value and record stored in PlayerPrefs.
using System.Globalization;
using UnityEngine;

namespace Soomla.Levelup {
	public class Score {
		public string ID { get; private set; }
		public string Name { get; private set; }
		public bool HigherBetter { get; private set; }

		private double temp;

		public Score(string id, string name, bool higherBetter) {
			ID = id;
			Name = name;
			HigherBetter = higherBetter;
		}

		public double Latest {
			get { return Read(LatestKey); }
		}

		public double Record {
			get { return Read(RecordKey); }
		}

		public void SetTempScore(double score) {
			temp = score;
		}

		// With save: temp becomes Latest (event fired while Record is still the old one), then
		// Record if it beats it. Temp goes back to 0 either way.
		public void Reset(bool save) {
			if (save) {
				Write(LatestKey, temp);
				LevelUpEvents.OnLatestScoreChanged?.Invoke(this);
				bool beats = HigherBetter ? temp > Record : temp < Record;
				if (!PlayerPrefs.HasKey(RecordKey) || beats) {
					Write(RecordKey, temp);
					LevelUpEvents.OnScoreRecordReached?.Invoke(this);
				}
			}
			temp = 0;
		}

		internal void ClearState() {
			PlayerPrefs.DeleteKey(LatestKey);
			PlayerPrefs.DeleteKey(RecordKey);
		}

		private static double Read(string key) {
			if (!PlayerPrefs.HasKey(key)) return 0;
			return double.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture);
		}

		private static void Write(string key, double value) {
			PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		private string LatestKey {
			get { return "soomla.levelup.scores." + ID + ".latest"; }
		}

		private string RecordKey {
			get { return "soomla.levelup.scores." + ID + ".record"; }
		}
	}
}
