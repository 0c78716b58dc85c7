using UnityEngine;
using UnityEngine.Advertisements;

namespace Advertisements
{
    /// <summary>
    /// Starts the ad service and shows the interstitial when asked, unless remove-ads was bought.
    /// </summary>
    public class AdvertisementManager : MonoBehaviour
    {
        public string gameId = "ADS_GAME_ID_PLACEHOLDER";
        public string placementId = "video";

        // Use this for initialization
        void Start()
        {
            Advertisement.Initialize(gameId);
        }

        public void showAdvertisement()
        {
            // A bought remove-ads stops every interstitial.
            if (PlayerPrefs.GetInt(GameManager.instance.REMOVE_ADS_PURCHASED, 0) == 1)
            {
                Debug.Log("Ads removed, no ad shown");
                return;
            }

            if (Advertisement.IsReady(placementId))
            {
                Advertisement.Show(placementId);
            }
            else
            {
                Debug.Log("Ad not ready: " + placementId);
            }
        }
    }
}
