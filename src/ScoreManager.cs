using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;

    public int score;
    public int multiplier = 1;

    public Text scoreLabel;
    public Text multiplierLabel;

    void Awake()
    {
        instance = this;
    }

    public void increaseMultiplier()
    {
        multiplier++;
    }

    public void resetMultiplier()
    {
        multiplier = 1;
    }

    public void increaseScore()
    {
        score += multiplier;
        scoreLabel.text = "" + score;

        if (score > getHighScore())
        {
            PlayerPrefs.SetInt("HighScore", score);
        }
    }

    public int getHighScore()
    {
        return PlayerPrefs.GetInt("HighScore", 0);
    }

    public int getRemainingDiamonds()
    {
        return PlayerPrefs.GetInt("Diamonds", 0);
    }

    public void setMultiplierLabel()
    {
        multiplierLabel.text = "x" + multiplier;
    }

    public void setScoreLabelColor(Color color)
    {
        scoreLabel.color = color;
    }

    public void reportScoreToLeaderboard()
    {
        Social.ReportScore(score, LeaderboardIds.staticLeaderboardId, (bool success) => {
            Debug.Log("Score reported: " + success);
        });
    }
}
