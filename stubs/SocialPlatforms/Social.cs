// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the device's
// one local user, who signs in at once. Achievement progress and scores are kept while signed in
// (callback true) and refused when not (callback false); the achievement and leaderboard UIs are
// logged. Stand-in only, for tests: Local.SignInSucceeds, Local.Achievements, Local.Scores,
// Local.ResetStandIn().
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = Local.SignInSucceeds;
			Debug.Log(authenticated ? "Social: local user signed in" : "Social: local user sign-in failed");
			callback?.Invoke(authenticated);
		}
	}

	public class Local : ISocialPlatform
	{
		/// <summary>Stand-in only: whether a sign-in succeeds.</summary>
		public static bool SignInSucceeds = true;
		/// <summary>Stand-in only: the reports kept, achievement id -> progress, leaderboard id -> scores.</summary>
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public static readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();
		static readonly LocalUser s_user = new LocalUser();

		/// <summary>Stand-in only: signed out, no reports, sign-in succeeds.</summary>
		public static void ResetStandIn()
		{
			s_user.authenticated = false;
			SignInSucceeds = true;
			Achievements.Clear();
			Scores.Clear();
		}

		public ILocalUser localUser => s_user;
		internal static void SignOutUser() => s_user.authenticated = false;

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = s_user.authenticated;
			if (ok) Achievements[achievementID] = Math.Max(progress, Achievements.TryGetValue(achievementID, out double p) ? p : 0);
			callback?.Invoke(ok);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = s_user.authenticated;
			if (ok)
			{
				if (!Scores.TryGetValue(board, out List<long> list)) Scores[board] = list = new List<long>();
				list.Add(score);
			}
			callback?.Invoke(ok);
		}

		public void ShowAchievementsUI() => Debug.Log("Social: achievements UI shown");
		public void ShowLeaderboardUI() => Debug.Log("Social: leaderboards UI shown");
	}
}

namespace UnityEngine
{
	public static class Social
	{
		internal static ISocialPlatform Active { get; set; } = new Local();

		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}
