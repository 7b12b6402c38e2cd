using UnityEngine;
using System;

// 'baseScore' is the score that has base value for killing that type of animal

public static class ScoreManager
{
    public static string PLAYER_HIGHSCORE = "PLAYER_HIGHSCORE";
    public static int distanceBonus = 10;
    public static float distanceRequriedForBonus = 20;

    /// <summary>
    /// Example: base 10 plus 10 for distance 25 is 20. A roll of +1 gives 21, multiplier 3 gives
    /// 63, and timePlayed 100 adds 5 for 68.
    /// </summary>
    public static int CalculateScore(int baseScore, float distance, int multiplier)
    {

        // Don't give score if player has lost
        if (!GameManager.instance.playing)
            return 0;

        // The random roll adds -2 to 1, since the integer upper bound is excluded. The time bonus
        // is added after multiplying, so it is never multiplied.
        int score = baseScore;

        // Increase points with distance travelled
        if (distance >= distanceRequriedForBonus)
        {
            score += distanceBonus;
        }



        // Random value added to score
        score += UnityEngine.Random.Range(-2, 2);

        // Multiply the value if there is a chain
        if (multiplier > 1)
            score *= multiplier;

        // Add score for time spent
        score += (int)(GameManager.instance.spawnManager.timePlayed * .05f);

        return score;
    }

    public static int GetHighScore()
    {
        // Returns 0 when no high score has been saved.
        return PlayerPrefs.GetInt(PLAYER_HIGHSCORE);
    }

    public static void SaveScore(int currentScore)
    {
        int prevScore = GetHighScore();
        if (currentScore > prevScore)
        {
            PlayerPrefs.SetInt(PLAYER_HIGHSCORE, currentScore);
            PlayerPrefs.Save();
        }
    }
}
