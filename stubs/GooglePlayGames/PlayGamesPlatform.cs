// Stand-in for the Google Play Games plug-in (a sign-in service): sign-in succeeds unless
// STANDIN_REFUSE names playgames, and answers at the end of the frame. Each report made while signed in
// is printed as "[playgames] progress|increment|score …"; the achievements and leaderboards views
// print what was reported in this run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		private readonly List<string> achievements = new List<string>();
		private readonly List<string> scores = new List<string>();
		private bool signedIn;

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback) {
			Engine.Later(() => {
				signedIn = !Engine.Refuses("playgames");
				if (callback != null) callback(signedIn);
			});
		}

		private void Report(List<string> list, string report, Action<bool> callback) {
			if (signedIn) {
				Console.WriteLine("[playgames] " + report);
				list.Add(report);
			}
			if (callback != null) callback(signedIn);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Report(achievements, "progress " + achievementID + " " + progress, callback);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) {
			Report(achievements, "increment " + achievementID + " " + steps, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			Report(scores, "score " + board + " " + score, callback);
		}

		public void ShowAchievementsUI() { Console.WriteLine("[playgames] achievements: " + string.Join("; ", achievements)); }
		public void ShowLeaderboardUI() { Console.WriteLine("[playgames] leaderboards: " + string.Join("; ", scores)); }
	}
}
