using UnityEngine;

/// <summary>
/// The one manager that Loader creates and every scene shares: game state, the PlayerPrefs keys,
/// the vehicle prices, the ad interval and the store links.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    public enum STATE
    {
        NOT_STARTED,
        RUNNING,
        GAME_OVER
    }

    public STATE mCurrentGameState = STATE.NOT_STARTED;

    // PlayerPrefs keys
    public string STAR_TEXT = "STAR_TEXT";
    public string HIGHSCORE_KEY = "HIGHSCORE_KEY";
    public string GAME_COUNT_LAST_GIFT_BOX = "GAME_COUNT_LAST_GIFT_BOX";
    public string VEHICLE_PURCHASE_JSON = "VEHICLE_PURCHASE_JSON";
    public string CURRENT_LEVEL_INDEX = "CURRENT_LEVEL_INDEX";
    public string REMOVE_ADS_PURCHASED = "REMOVE_ADS_PURCHASED";
    public string UNLOCK_ALL_VEHICLES_PURCHASED = "UNLOCK_ALL_VEHICLES_PURCHASED";

    // Coins needed for each vehicle; its length is the number of vehicles.
    public int[] COIN_REQUIRED = { 0, 20, 40 };

    // Seconds of game time between two interstitial ads.
    public float minimumAdsInterval = 60f;

    // Store and page links (placeholders, like the ids in GPGSIds).
    public string moreGamesUrlAndroid = "MORE_GAMES_URL_PLACEHOLDER";
    public string FACEBOOK_URL = "FACEBOOK_URL_PLACEHOLDER";
    public string androidAppUrl = "APP_STORE_URL_PLACEHOLDER";

    private InAppPurchaseController mInAppPurchaseController;

    void Awake()
    {
        // Kept across scene loads; Loader makes it only while none exists.
        instance = this;
        DontDestroyOnLoad(gameObject);
        mInAppPurchaseController = GetComponent<InAppPurchaseController>();
    }

    public int getScreenHeight()
    {
        return Screen.height;
    }

    public int getScreenWidth()
    {
        return Screen.width;
    }

    public int getCurrentLevelIndex()
    {
        return PlayerPrefs.GetInt(CURRENT_LEVEL_INDEX, 0);
    }

    public void setCurrentLevelIndex(int index)
    {
        PlayerPrefs.SetInt(CURRENT_LEVEL_INDEX, index);
    }

    public bool hasUnlockedAllVehicles()
    {
        // Set only by a processed unlock-all purchase.
        return PlayerPrefs.GetInt(UNLOCK_ALL_VEHICLES_PURCHASED, 0) == 1;
    }

    public InAppPurchaseController getInAppPurchaseController()
    {
        return mInAppPurchaseController;
    }
}
