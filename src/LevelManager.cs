/*
 * Runs a game from start to game over and back. While GameManager reports RUNNING and a car
 * exists, Update turns the car's distance into a score. A screen touch flips the car between
 * switching its physics off and on. A collision ends the run: it saves the high score, counts
 * games toward the gift box and shows an ad if enough time has passed. hasUsedRewardedVideo allows
 * one rewarded-video resume per run, and onGameReStarted resets road, camera, time scale and
 * score.
 */
using System.Collections;
using System.Collections.Generic;
using Advertisements;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public AudioManager mAudioManager;
    public CarSpawnController mCarSpawnController;
    public RoadController mRoadController;
    public ScoreController mScoreController;
    public CameraZoomInOutController mCameraZoomInOutController;
    public GiftBoxController mGiftBoxController;
    public LevelData mLevelData;
    public LeaderBoardManager mLeaderBoardManager;
    public AdvertisementManager mAdvertisementManager;
    public ButtonController mButtonController;
    public RewardedAdsController mRewardedAdsController;


    /// <summary>
    /// The score is distance times this factor, truncated. For example, 37.9 units at 0.5 gives
    /// 18.95, stored as 18.
    /// </summary>
    public float distanceScaleFactor = 0.5f;
    public int showGiftBoxAfterGameCount = 10;
    public int mGiftBoxCoinBonusCount = 10;
    /// <summary>
    /// In seconds, and checked only in resetGame, so the scheme does not change mid-run.
    /// </summary>
    public float changeColorSchemeAfterInterval = 60f;


    private int currentScore;
    private float lastColorChangeTime;
    private float lastAdDisplayed;
    /// <summary>
    /// Cleared on start and restart. Once set, the next game over disables the rewarded-video
    /// button.
    /// </summary>
    private bool hasUsedRewardedVideo = false;

    // Use this for initialization
    void Start()
    {
        lastColorChangeTime = Time.time;
        lastAdDisplayed = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Scoring stops outside RUNNING, so currentScore keeps the value that onGameOver saves.
        if (GameManager.instance.mCurrentGameState != GameManager.STATE.RUNNING)
        {
            return;
        }

        if (mCarSpawnController.getCurrentCarInstance() == null)
        {
            return;
        }

        if (mCarSpawnController.getCarController() != null)
        {
            currentScore = getScore();
            mScoreController.updateScore(currentScore);
        }
    }

    private int getScore()
    {
        return (int) (mCarSpawnController.getCarController().getDistanceCoveredByCar() * distanceScaleFactor);
    }

    public void onGameStarted()
    {
        // Unlike onGameReStarted, this leaves the road, camera and score display as they are.
        GameManager.instance.mCurrentGameState = GameManager.STATE.RUNNING;
        currentScore = 0;
        hasUsedRewardedVideo = false;
    }

    public void onGameReStarted()
    {
        resetGame();
        mCameraZoomInOutController.resetCamera();
        // Undoes any half-speed slow-down still active when the run ended.
        Time.timeScale = 1;
        currentScore = 0;
        hasUsedRewardedVideo = false;

        mScoreController.updateScore(currentScore);
        mScoreController.updateGemText(0);
        GameManager.instance.mCurrentGameState = GameManager.STATE.RUNNING;
    }

    public void onResumedByPlayingRewardedVideo()
    {
        GameManager.instance.mCurrentGameState = GameManager.STATE.RUNNING;
        // currentScore is kept, so the resumed run continues from its score.
        hasUsedRewardedVideo = true;
        mCarSpawnController.getCarController().resetCarFromGameover();
        mCarSpawnController.focusCameraOnCar();
        mCameraZoomInOutController.resetCamera();
        Debug.Log("Game resumed by playing video");
    }

    public void onGameOver()
    {
        GameManager.instance.mCurrentGameState = GameManager.STATE.GAME_OVER;

        if (hasUsedRewardedVideo)
        {
            mRewardedAdsController.setButtonState(RewardedAdsController.REWADED_VIDEO_BUTTON_STATE.DISABLE);
        }
        else
        {
            mRewardedAdsController.setButtonState(RewardedAdsController.REWADED_VIDEO_BUTTON_STATE.ENABLE);
        }

        mLeaderBoardManager.updateHighscoreLeaderBoard(currentScore);
        // Only a higher score overwrites the stored one, and a missing key reads as 0. The
        // leaderboard call above receives every score.
        if (currentScore > PlayerPrefs.GetInt(GameManager.instance.HIGHSCORE_KEY, 0))
        {
            PlayerPrefs.SetInt(GameManager.instance.HIGHSCORE_KEY, currentScore);
        }

        mScoreController.setGameoverScores(currentScore);
        mButtonController.showGameOverScene();
        // The stored count rises by one per game over until it reaches the threshold. With 10, a
        // stored 9 becomes 10 and the box stays hidden; the next game over shows it.
        if (PlayerPrefs.GetInt(GameManager.instance.GAME_COUNT_LAST_GIFT_BOX, 0) >= showGiftBoxAfterGameCount)
        {
            mGiftBoxController.enableGiftBox();
        }
        else
        {
            mGiftBoxController.disableGiftBox();
            PlayerPrefs.SetInt(GameManager.instance.GAME_COUNT_LAST_GIFT_BOX, PlayerPrefs.GetInt(GameManager.instance.GAME_COUNT_LAST_GIFT_BOX, 0) + 1);
        }

        showAdvertisement();
    }

    public void hasPathInstantiated(Vector2 position)
    {
        mCarSpawnController.getNewCarInstance(position);
        Debug.Log("Get new car");
    }

    public void onTouchedScreen()
    {
        if(mCarSpawnController == null)
        {
            return;
        }
        if (mCarSpawnController.getCurrentCarInstance() == null)
        {
            return;
        }

        // Physics is deactivated, the car flips, then physics is reactivated, so the flip happens
        // while physics is off.
        if (mCarSpawnController.getCarPhysicsActiveDeactiveController() != null)
        {
            mCarSpawnController.getCarPhysicsActiveDeactiveController().deactivateCarPhysics();
        }

        if (mCarSpawnController.getCarController() != null)
        {
            mCarSpawnController.getCarController().flipAndShiftCar();
            mAudioManager.playCarFlipAudio();
        }

        if (mCarSpawnController.getCarPhysicsActiveDeactiveController() != null)
        {
            mCarSpawnController.getCarPhysicsActiveDeactiveController().activateCarPhysics();
        }

        if (mCarSpawnController.getCarPhysicsActiveDeactiveController() != null)
        {
            mCarSpawnController.getCarPhysicsActiveDeactiveController().getCarEffectGameObject().SetActive(true);
        }
        // Started even without a physics controller, since the coroutine checks again before
        // hiding the effect.
        StartCoroutine(disableCarEffect());

        Debug.Log("Touch screen");
    }

    IEnumerator disableCarEffect()
    {
        // WaitForSeconds follows Time.timeScale, so during a slow-down the effect lasts about 0.1
        // real seconds.
        yield return new WaitForSeconds(0.05f);
        if (mCarSpawnController.getCarPhysicsActiveDeactiveController() != null)
        {
            mCarSpawnController.getCarPhysicsActiveDeactiveController().getCarEffectGameObject().SetActive(false);
        }
    }

    public void resetGame()
    {
        mRoadController.resetRoadController();

        // For example, with an interval of 60, a last change at 10 s and a reset at 75 s, 65 > 60,
        // so the scheme changes and the stamp becomes 75.
        if ((Time.time - lastColorChangeTime) > changeColorSchemeAfterInterval)
        {
            mLevelData.changeSceneColorScheme();
            lastColorChangeTime = Time.time;
        }

    }

    public void onCollidedWithObstracle()
    {
        onGameOver();
        mCameraZoomInOutController.zoomOutCamera();
        mCarSpawnController.focusCameraOnCar();
        
    }

    public void onTouchedRoadObejct(int point)
    {
        mScoreController.updateGemText(point);
    }

    public void slowDownGameForSec(float sec)
    {
        // Half speed. The wait is also scaled, so sec = 2 takes about 4 real seconds. Each call
        // starts its own coroutine, and the first to finish restores full speed.
        Time.timeScale = 0.5f;
        StartCoroutine(slowDownGame(sec));
    }

    IEnumerator slowDownGame(float sec)
    {
        yield return new WaitForSeconds(sec);
        Time.timeScale = 1;
    }

    public void onTapGiftBox()
    {
        mGiftBoxController.onTapGiftBoxIcon(mGiftBoxCoinBonusCount);
        mScoreController.setGameoverScores(currentScore);
    }

    void showAdvertisement()
    {
        // An ad shows only when more than minimumAdsInterval has passed since the last ad shown
        // here or since Start.
        if ((Time.time - lastAdDisplayed) > GameManager.instance.minimumAdsInterval)
        {
            mAdvertisementManager.showAdvertisement();
            lastAdDisplayed = Time.time;
        }
    }

    public void onCompeteShowinfRewardedVideoAds()
    {
        // Swaps the game-over screen for the score canvas, shows the gem text as 0, then
        // reactivates the car.
        mButtonController.hideGameoverScene();
        mButtonController.showScoreCanavs();
        mScoreController.updateScore(currentScore);
        mScoreController.updateGemText(0);
        mButtonController.onCompleteShowingRewardedVideoAds();
        mCarSpawnController.getCarController().activateCar();
    }

    public void playButtonAudio()
    {
        mAudioManager.playButtonAudioSource();
    }
}
