/*
 * Runs the round cycle as a singleton. Awake collects sibling managers, loads audio settings and
 * calls SetupNewRound, which clears animals and buffs, resets score and lives, requests an ad and
 * starts GameLogic. GameLogic waits for the tutorial and fade, then GameLoop runs until lives run
 * out or isRestarting is set. AfterGameLoop posts scores, achievements, events and analytics, then
 * waits on the restart button and the ad. Control then returns to SetupNewRound, so the cycle
 * repeats; other components reach this object through instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour
{
    #region Singleton

    [HideInInspector]
    public static GameManager instance;
    #endregion

    public ScrollingScoreText scoreText;

    public Region spawnRegion;
    public Region endRegion;
    public Region targetRegion;

    public bool playing;
    public bool paused;
    public bool isRestarting;

    public Player player;
    public Transform animalHolder;
    public Transform rockHolder;
    public Transform buffHolder;

    public int initialLives;
    public int score;

    public UIManager uiManager;
    public SpawnManager spawnManager;
    public AchievementManager achievementManager;
    public AudioManager audioManager;
    public BuffManager buffManager;
    public TutorialManager tutorialManager;
    public Ads ads;
    public BackgroundControl backgroundControl;

    void Awake()
    {
        // The first instance becomes the shared reference, and any later copy destroys its
        // GameObject.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        // Only these five are fetched from this GameObject; the other references are not assigned
        // in this class.
        uiManager = GetComponent<UIManager>();
        spawnManager = GetComponent<SpawnManager>();
        achievementManager = GetComponent<AchievementManager>();
        audioManager = GetComponent<AudioManager>();
        buffManager = GetComponent<BuffManager>();

        // Awake precedes Start, so settings are loaded before the first round is set up.
        audioManager.LoadSettingsFromPlayerPreferences();

        SetupNewRound();
    }

    IEnumerator GameLogic()
    {
        // Wait for tutorial
        yield return StartCoroutine(tutorialManager.BeginTutorial());
        yield return new WaitForSeconds(1);

        // Fade out and begin game
        yield return StartCoroutine(uiManager.StartGameFade());
        yield return StartCoroutine(GameLoop());

        // End the game
        yield return StartCoroutine(AfterGameLoop());

        // Restart
        SetupNewRound();
    }

    IEnumerator GameLoop()
    {
        spawnManager.RestartSpawner();
        playing = true;
        // Checked once per frame; setting isRestarting also ends the round early.
        while (player.lives > 0 && !isRestarting)
        {
            yield return null;
        }
    }

    IEnumerator AfterGameLoop()
    {
        playing = false;
        audioManager.PlayLoseSFX();

        // Post scores
        Social.ReportScore(score, "LEADERBOARD_ID_MAIN", (bool success) => { });
        Social.ReportScore((long)spawnManager.timePlayed, "LEADERBOARD_ID_TIMED", (bool success) => { });

        // Complete Achievements
        if (score == 0)
            achievementManager.AddToAchievementProgress("LOSER", 1);

        achievementManager.AddToAchievementProgress("VETERAN_ROCK_HURLER", 1);
        achievementManager.AddToAchievementProgress("LEGEND", 1);

        EventManager.IncrementEvent("EVENT_ID_GAMES_PLAYED", 1);

        EventManager.IncrementEvent("EVENT_ID_TOTAL_SCORE", (uint)score);
        EventManager.IncrementEvent("EVENT_ID_TIME_PLAYED", (uint)spawnManager.timePlayed);

        // Save local highscore
        if (score > ScoreManager.GetHighScore())
        {
            ScoreManager.SaveScore(score);
        }

        // Analytics
        string eventName = "game_over";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("score", score);
        parameters.Add("time", spawnManager.timePlayed);
        parameters.Add("animals-killed", player.animalsKilled);
        parameters.Add("rocks-thrown", player.rockInventory.rocksThrown);
        parameters.Add("accuracy", player.GetAccuracy());
        Analytics.CustomEvent(eventName, parameters);

        CheckForReview();

        // Wait 1 second before showing game over screen
        yield return new WaitForSeconds(1);

        // Show game over screen and wait for user input
        uiManager.ToggleRestartButton(true);
        // Set once the restart button shows; Restart clears it and releases the loop below.
        isRestarting = true;

        // Wait for player to restart
        while (isRestarting)
        {
            yield return null;
        }

        // Show interstitial ad
        if (ads.interstitial.IsLoaded())
        {
            ads.interstitial.Show();
            isRestarting = true;
        }

        backgroundControl.ChangeBackground();

        while (isRestarting)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The restart button calls this to hide itself and end the first wait in AfterGameLoop.
    /// </summary>
    public void Restart()
    {
        uiManager.ToggleRestartButton(false);
        isRestarting = false;
    }

    void SetupNewRound()
    {
        // A fresh interstitial is requested each round so it can load before the next game over.
        ads.RequestInterstitial();

        foreach (Transform child in animalHolder)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in buffHolder){
            Destroy(child.gameObject);
        }

        score = 0;
        uiManager.UpdateScoreText(score);
        player.InitializePlayer(initialLives);
        EventManager.IncrementEvent("EVENT_ID_ROUNDS_STARTED", 1);
        // Clears buff points left over from the previous round.
        buffManager.ResetTally();

        scoreText.RestartScrollText();

        // The coroutine started here ends by calling SetupNewRound again, which closes the loop.
        StartCoroutine(GameLogic());
    }

    public void AddScore(int count){
        score += count;
    }

    public static string PREFS_REVIEW_COUNT = "PREF_REVIEW_COUNT";

    void CheckForReview()
    {
        // A missing key reads 0, while a stored -1 turns the prompt off permanently.
        int count = PlayerPrefs.GetInt(PREFS_REVIEW_COUNT);

        if (count == -1){
			return;
		}
		
		count++;
		PlayerPrefs.SetInt(PREFS_REVIEW_COUNT, count);
		
		// The prompt shows on every seventh game over, at counts 7, 14, 21 and so on.
		if(count != 0 && count % 7 == 0){
			ReviewPopup.SetupReview();
		}
    }
}
