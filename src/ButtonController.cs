using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows and hides the game scene's canvases, and takes the player back to the main menu.
/// </summary>
public class ButtonController : MonoBehaviour
{
    public GameObject mStartCanvas;
    public GameObject mScoreCanvas;
    public GameObject mGameOverCanvas;
    public GameObject mRewardedVideoButton;

    public void showScoreCanavs()
    {
        mStartCanvas.SetActive(false);
        mScoreCanvas.SetActive(true);
    }

    public void showGameOverScene()
    {
        mScoreCanvas.SetActive(false);
        mGameOverCanvas.SetActive(true);
    }

    public void hideGameoverScene()
    {
        mGameOverCanvas.SetActive(false);
    }

    public void onCompleteShowingRewardedVideoAds()
    {
        // The continue is used up for this run.
        mRewardedVideoButton.SetActive(false);
    }

    public void onHomeButtonClicked()
    {
        // The manager outlives the scene, so the next game scene opens before a run again.
        GameManager.instance.mCurrentGameState = GameManager.STATE.NOT_STARTED;
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
}
