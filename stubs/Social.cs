// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and Unity
// Analytics (UnityEngine.Analytics): sign-in always succeeds, reports are kept and printed, and
// no service is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser = new LocalUser();
		public static SocialPlatform Active = new SocialPlatform();
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		public static Dictionary<string, double> progress = new Dictionary<string, double>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Debug.Log("Social: score " + score + " on " + board);
			callback(true);
		}

		public static void ReportProgress(string achievement, double percent, Action<bool> callback)
		{
			progress[achievement] = percent;
			Debug.Log("Social: " + achievement + " at " + percent + "%");
			callback(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		public bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Social: signed in");
			callback(true);
		}
	}

	public class SocialPlatform
	{
		public void ShowLeaderboardUI() => Debug.Log("Leaderboards: " + string.Join(", ", Social.scores.Select(s => s.Key + " " + s.Value)));
		public void ShowAchievementsUI() => Debug.Log("Achievements: " + string.Join(", ", Social.progress.Select(p => p.Key + " " + p.Value + "%")));
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string name, IDictionary<string, object> parameters) =>
			Debug.Log("Analytics: " + name + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
