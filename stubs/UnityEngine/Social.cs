// Plain stand-in for Unity's Social API: the local platform signs in when asked and keeps what is reported.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class Local : ISocialPlatform
	{
		class User : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				Debug.Log("[social] signed in");
				callback?.Invoke(true);
			}
		}

		readonly User user = new User();
		protected readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		protected readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public virtual ILocalUser localUser { get { return user; } }

		/// <summary>
		/// Here and in ReportScore the value is kept and the callback gets true whether or not the
		/// user has signed in, while Unity's Local platform refuses both with a false callback
		/// until Authenticate has run.
		/// </summary>
		public virtual void ReportProgress(string achievementID, double value, Action<bool> callback) {
			progress[achievementID] = value;
			Debug.Log("[social] progress " + achievementID + " " + value.ToString(CultureInfo.InvariantCulture));
			callback?.Invoke(true);
		}

		public virtual void ReportScore(long score, string board, Action<bool> callback) {
			scores[board] = score;
			Debug.Log("[social] score " + board + " " + score.ToString(CultureInfo.InvariantCulture));
			callback?.Invoke(true);
		}

		public virtual void ShowAchievementsUI() {
			Debug.Log("[social] achievements: " + List(progress.Select(p => p.Key + " " + p.Value.ToString(CultureInfo.InvariantCulture))));
		}

		public virtual void ShowLeaderboardUI() {
			Debug.Log("[social] leaderboard: " + List(scores.Select(p => p.Key + " " + p.Value.ToString(CultureInfo.InvariantCulture))));
		}

		static string List(IEnumerable<string> items) {
			string s = string.Join(", ", items);
			return s.Length == 0 ? "none" : s;
		}
	}
}
