/*
 * Main-menu button handlers: each one plays the shared button sound, then loads a scene by build
 * index (1 to play, 2 for vehicle selection), opens a URL held on GameManager.instance, hands the
 * click to LeaderBoardManager, or starts a purchase or restore through GameManager's in-app
 * purchase controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuButtonController : MonoBehaviour
{
    /// <summary>
    /// Used only by the leaderboard handler, which passes the click on to it.
    /// </summary>
    public LeaderBoardManager mLeaderBoardManager;
    public AudioSource mButtonAudioSource;
    // Use this for initialization
    void Start()
    {



    }


    public void onPlayButtonClicked()
    {
        mButtonAudioSource.Play();
        SceneManager.LoadScene(1);
    }

    public void onVehicleSelectButtonClicked()
    {
        mButtonAudioSource.Play();
        SceneManager.LoadScene(2);
    }

    public void onLeaderboardButtonClicked()
    {
        mButtonAudioSource.Play();
        mLeaderBoardManager.leaderBoardButtonClicked();
    }

    public void onMoreGamesButtonClicked()
    {
        mButtonAudioSource.Play();
        Application.OpenURL(GameManager.instance.moreGamesUrlAndroid);
    }

    public void onFacebookButtonClicked()
    {
        mButtonAudioSource.Play();
        Application.OpenURL(GameManager.instance.FACEBOOK_URL);
    }

    public void onRemoveAdsButtonClicked()
    {
        GameManager.instance.getInAppPurchaseController().buyRemoveAdsInAppPurchase();
        mButtonAudioSource.Play();
    }

    public void onRestorePurchaseButtonClicked()
    {
       GameManager.instance.getInAppPurchaseController().RestorePurchases();
        mButtonAudioSource.Play();
    }

    public void onRateButtonClicked()
    {
        mButtonAudioSource.Play();
        Application.OpenURL(GameManager.instance.androidAppUrl);
    }

}
