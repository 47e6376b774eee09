// Replacement for Soomla LevelUp: a level is a world with a play clock and a stored fastest time.
using System.Globalization;
using UnityEngine;

namespace Soomla.Levelup {
	public class Level : World {
		public enum LevelState {
			Idle,
			Running,
			Paused,
			Ended,
			Completed
		}

		public LevelState State { get; private set; }

		private double elapsed;	// seconds of the current attempt before the running part
		private double startTime;

		public Level(string id) : base(id, null, null, null, null) {
			State = LevelState.Idle;
		}

		public bool Start() {
			if (!CanStart()) return false;
			if (State == LevelState.Running) return false;
			if (State != LevelState.Paused) elapsed = 0;
			startTime = Now();
			State = LevelState.Running;
			LevelUpEvents.OnLevelStarted?.Invoke(this);
			return true;
		}

		public void Pause() {
			if (State != LevelState.Running) return;
			elapsed += Now() - startTime;
			State = LevelState.Paused;
		}

		public void End(bool completed) {
			if (State != LevelState.Running && State != LevelState.Paused) return;
			if (State == LevelState.Running) elapsed += Now() - startTime;
			// Completing does not mark the level's world as completed here, unlike Soomla's End,
			// which also calls SetCompleted(true).
			State = completed ? LevelState.Completed : LevelState.Ended;
			if (completed) {
				long duration = GetPlayDurationMillis();
				if (!PlayerPrefs.HasKey(FastestKey) || duration < GetFastestDurationMillis()) {
					PlayerPrefs.SetString(FastestKey, duration.ToString(CultureInfo.InvariantCulture));
				}
			}
			LevelUpEvents.OnLevelEnded?.Invoke(this);
		}

		public long GetPlayDurationMillis() {
			double secs = elapsed;
			if (State == LevelState.Running) secs += Now() - startTime;
			return (long)(secs * 1000.0);
		}

		public long GetFastestDurationMillis() {
			if (!PlayerPrefs.HasKey(FastestKey)) return 0;
			return long.Parse(PlayerPrefs.GetString(FastestKey), CultureInfo.InvariantCulture);
		}

		internal override void ClearState() {
			base.ClearState();
			PlayerPrefs.DeleteKey(FastestKey);
		}

		private static double Now() {
			return SoomlaLevelUp.EnableTimeScale ? Time.time : Time.unscaledTime;
		}

		private string FastestKey {
			get { return "soomla.levelup.levels." + ID + ".fastest"; }
		}
	}
}
