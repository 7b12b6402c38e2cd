/*
 * Drives the main menu. It loads audio settings in Awake and fades out before loading the main
 * scene. It opens Play Games leaderboard and achievement screens, signing in first when needed,
 * and unlocks an achievement once every GirlIdle has been clicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public Animator fadeAnimator;
    public AudioManager audioManager;
    public GirlIdle[] girls;

    void OnDisable()
    {
        // Disabling this component also hides the fade overlay.
        if (fadeAnimator != null)
            fadeAnimator.gameObject.SetActive(false);
    }

    void Awake()
    {
        audioManager.LoadSettingsFromPlayerPreferences();
    }

    public void CheckGirls()
    {
        // Any unclicked entry ends the check, so an empty array unlocks at once.
        foreach (var item in girls)
        {
            if (!item.clicked)
                return;
        }

        EventManager.CompleteAchievement("ACHIEVEMENT_ID_ALL_GIRLS_CLICKED");
    }

    public void StartMainGame()
    {
        StartCoroutine(FadeOutAndLoad());
    }

    IEnumerator FadeOutAndLoad()
    {
        fadeAnimator.gameObject.SetActive(true);
        fadeAnimator.SetTrigger("Fade");
        // The one-second wait lets the Fade animation play before the scene changes.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("main");
    }

    public void ShowLeaderboards()
    {
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.Active.ShowLeaderboardUI();
        }
        else
        {
            // After a successful sign-in the platform is activated before the UI opens; a failed
            // sign-in does nothing.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    GooglePlayGames.PlayGamesPlatform.Activate();
                    Social.Active.ShowLeaderboardUI();
                }
            });
        }
    }

    public void ShowAchievements()
    {
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.Active.ShowAchievementsUI();
        }
        else
        {
            // Same sign-in path as the leaderboard button, ending in the achievements screen.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    GooglePlayGames.PlayGamesPlatform.Activate();
                    Social.Active.ShowAchievementsUI();
                }
            });
        }
    }
}
