// Stand-in for the Google Play Games plug-in: signed in once Social.localUser is; events and
// achievement steps are counted and printed, and no service is reached.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		public EventsClient Events = new EventsClient();
		public Dictionary<string, int> achievementSteps = new Dictionary<string, int>();

		public static void Activate() => Debug.Log("PlayGames: activated");

		public bool IsAuthenticated() => Social.localUser.authenticated;

		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			achievementSteps.TryGetValue(id, out int total);
			achievementSteps[id] = total + steps;
			Debug.Log("PlayGames: " + id + " +" + steps);
			callback(true);
		}

		// None when not signed in; unlocked once 100 % progress was reported for it.
		public PlayGamesAchievement GetAchievement(string id) => !IsAuthenticated() ? null :
			new PlayGamesAchievement { IsUnlocked = Social.progress.TryGetValue(id, out double p) && p >= 100 };
	}

	public class PlayGamesAchievement
	{
		public bool IsUnlocked;
	}

	public class EventsClient
	{
		public Dictionary<string, ulong> counts = new Dictionary<string, ulong>();

		public void IncrementEvent(string name, uint amount)
		{
			counts.TryGetValue(name, out ulong total);
			counts[name] = total + amount;
			Debug.Log("PlayGames: " + name + " +" + amount);
		}
	}
}
