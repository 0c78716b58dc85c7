using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the run's score, the saved coin total, and the scores of the game-over screen.
/// </summary>
public class ScoreController : MonoBehaviour
{
    public Text mScoreText;
    public Text mGemText;
    public Text mGameOverScoreText;
    public Text mGameOverBestScoreText;
    public Text mGameOverGemText;

    public void updateScore(int score)
    {
        mScoreText.text = score.ToString();
    }

    /// <summary>
    /// Adds the points to the saved coin total and shows it; 0 only refreshes the text.
    /// </summary>
    public void updateGemText(int point)
    {
        int totalCoins = PlayerPrefs.GetInt(GameManager.instance.STAR_TEXT, 0) + point;
        PlayerPrefs.SetInt(GameManager.instance.STAR_TEXT, totalCoins);
        mGemText.text = totalCoins.ToString("D3");
    }

    public void setGameoverScores(int score)
    {
        mGameOverScoreText.text = score.ToString();
        mGameOverBestScoreText.text = PlayerPrefs.GetInt(GameManager.instance.HIGHSCORE_KEY, 0).ToString();
        mGameOverGemText.text = PlayerPrefs.GetInt(GameManager.instance.STAR_TEXT, 0).ToString("D3");
    }
}
