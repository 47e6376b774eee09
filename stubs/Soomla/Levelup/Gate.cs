// Replacement for Soomla LevelUp: gates (stored open state) that open on a world's completion, a score record, or all of a list.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Levelup {
	public abstract class Gate {
		public string ID { get; private set; }

		protected Gate(string id) {
			ID = id;
		}

		public bool Open() {
			if (IsOpen()) return true;
			if (!CanOpen()) return false;
			PlayerPrefs.SetString(OpenKey, "true");
			LevelUpEvents.OnGateOpened?.Invoke(this);
			return true;
		}

		public bool IsOpen() {
			return PlayerPrefs.HasKey(OpenKey);
		}

		protected abstract bool CanOpen();

		internal void ClearState() {
			PlayerPrefs.DeleteKey(OpenKey);
		}

		private string OpenKey {
			get { return "soomla.levelup.gates." + ID + ".open"; }
		}
	}

	public class WorldCompletionGate : Gate {
		private string associatedWorldId;

		public WorldCompletionGate(string id, string associatedWorldId) : base(id) {
			this.associatedWorldId = associatedWorldId;
		}

		protected override bool CanOpen() {
			World world = SoomlaLevelUp.GetWorld(associatedWorldId);
			return world != null && world.IsCompleted();
		}
	}

	public class RecordGate : Gate {
		private string associatedScoreId;
		private double desiredRecord;

		public RecordGate(string id, string associatedScoreId, double desiredRecord) : base(id) {
			this.associatedScoreId = associatedScoreId;
			this.desiredRecord = desiredRecord;
		}

		protected override bool CanOpen() {
			Score score = SoomlaLevelUp.GetScore(associatedScoreId);
			return score != null && score.Record >= desiredRecord;
		}
	}

	public class GatesListAND : Gate {
		internal List<Gate> Gates { get; private set; }

		public GatesListAND(string id, List<Gate> gates) : base(id) {
			Gates = gates != null ? new List<Gate>(gates) : new List<Gate>();
		}

		// Opens every inner gate that can open; the list can open once all of them are open.
		protected override bool CanOpen() {
			bool all = true;
			foreach (Gate g in Gates) {
				if (!g.Open()) all = false;
			}
			return all;
		}
	}
}
