using UnityEngine;
using UnityEngine.Advertisements;

namespace Advertisements
{
    /// <summary>
    /// The game-over button that plays a rewarded video; a finished video lets the player continue
    /// the run.
    /// </summary>
    public class RewardedAdsController : MonoBehaviour
    {
        public enum REWADED_VIDEO_BUTTON_STATE
        {
            ENABLE,
            DISABLE
        }

        public GameObject mRewardedVideoButton;
        public LevelManager mLevelManager;
        public string placementId = "rewardedVideo";

        public void setButtonState(REWADED_VIDEO_BUTTON_STATE state)
        {
            // A hidden button can't be clicked, so only ENABLE leaves it usable.
            mRewardedVideoButton.SetActive(state == REWADED_VIDEO_BUTTON_STATE.ENABLE);
        }

        public void onRewardedVideoButtonClicked()
        {
            // Ignores a click that reaches a disabled button.
            if (mRewardedVideoButton != null && !mRewardedVideoButton.activeSelf)
            {
                Debug.Log("Rewarded video button disabled");
                return;
            }

            if (!Advertisement.IsReady(placementId))
            {
                Debug.Log("Rewarded video not ready: " + placementId);
                return;
            }

            ShowOptions options = new ShowOptions();
            options.resultCallback = handleShowResult;
            Advertisement.Show(placementId, options);
        }

        private void handleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    // Only a video watched to the end gives the continue.
                    Debug.Log("Rewarded video finished");
                    mLevelManager.onResumedByPlayingRewardedVideo();
                    mLevelManager.onCompeteShowinfRewardedVideoAds();
                    break;
                case ShowResult.Skipped:
                    Debug.Log("Rewarded video skipped, no reward");
                    break;
                case ShowResult.Failed:
                    Debug.Log("Rewarded video failed to show");
                    break;
            }
        }
    }
}
