/*
 * Wraps Google Play Games event, achievement increment and unlock calls so each runs only while
 * the player is signed in. The achievement methods also skip achievements that are already
 * unlocked.
 */
using UnityEngine;
using GooglePlayGames;

public static class EventManager
{
    public static bool IncrementEvent(string eventName, uint incrementAmount)
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesPlatform.Instance.Events.IncrementEvent(eventName, incrementAmount);
            return true;
        }
        return false;
    }

    public static bool IncrementAchievement(string achievementID, int incrementAmount)
    {
        // Zero or negative amounts are dropped, including fractional progress that truncated to 0.
        if (incrementAmount <= 0)
            return false;

        if (PlayGamesPlatform.Instance.IsAuthenticated() && !PlayGamesPlatform.Instance.GetAchievement(achievementID).IsUnlocked)
        {
            // The callback result is ignored, and both achievement methods return false whether or
            // not a report was sent.
            PlayGamesPlatform.Instance.IncrementAchievement(achievementID, incrementAmount, (bool success) => { });
        }
        return false;
    }

    public static bool CompleteAchievement(string achievementID)
    {
        if (!PlayGamesPlatform.Instance.IsAuthenticated() || PlayGamesPlatform.Instance.GetAchievement(achievementID).IsUnlocked)
            return false;

        // Reporting 100 percent through Unity's Social API unlocks the achievement.
        Social.ReportProgress(achievementID, 100, (bool success) => { });
        return false;
    }
}
