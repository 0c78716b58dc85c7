/*
 * Drives a level picker that pages through one entry per element of
 * GameManager.instance.COIN_REQUIRED, keeping the shown index in levelIndexShowing. Start and each
 * button handler rebuild the same UI from that index: the locked or unlocked sprite and its scale,
 * the Next and Previous buttons, the coin price, the player's coin total, and whether Unlock or OK
 * is offered. A level counts as open when PriceManager reports it bought or GameManager reports
 * every vehicle unlocked. Purchases go through PriceManager, and OK stores the index in
 * GameManager before returning to scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LeveSelectController : MonoBehaviour
{
    //Icons
    public Image levelIcon;
    public GameObject mNextButton;
    public GameObject mPreviousButton;
    public GameObject mOkButtonGameobject;
    public GameObject mUnlockButtonGameobject;
    public GameObject mNotSufficientCoinGameobject;
    public Text mCoinRequiredText;
    /// <summary>
    /// Index of the level on display; it starts from GameManager's current level, and the Next and
    /// Previous handlers keep it between 0 and COIN_REQUIRED.Length - 1.
    /// </summary>
    private int levelIndexShowing = 0;

    /// <summary>
    /// Both sprite arrays are read at levelIndexShowing, so each needs an entry for every index the
    /// picker can reach.
    /// </summary>
    public Sprite[] spriteLevelIconUnLock;
    public Sprite[] spriteLevelIconLock;

    //Total Coin Count
    public Text totalCoinCountText;

    public PriceManager mPriceManager;

    //audio controller
    public AudioSource mUnlockAudioSource;
    public AudioSource mUnlockErrorAudioSource;
    public AudioSource mButtonAudioSource;

    // Use this for initialization
    void Start()
    {
        levelIndexShowing = GameManager.instance.getCurrentLevelIndex();
        changeLevelIcon();
        hideUnhideNextPrevButton();
        updateCoinToPurchaseText();
        updateTotalCoinCount();
        hideUnHideUnlockButton();

        // Runs after changeLevelIcon so the scale is computed from the sprite that was just
        // assigned; the handlers below keep the same order.
        adjustLevelIconRect();
    }


    public void onUnloadLevelSelectionScene()
    {
        SceneManager.UnloadSceneAsync(2);
        SceneManager.LoadScene(0);
        mButtonAudioSource.Play();
    }

    public void onNextButtonClicked()
    {
        mButtonAudioSource.Play();
        // Clamping keeps extra clicks at the end from moving the index: with 5 levels and index 4,
        // Min(4, 5) stays 4.
        levelIndexShowing = Mathf.Min(GameManager.instance.COIN_REQUIRED.Length-1, levelIndexShowing + 1);
        changeLevelIcon();
        adjustLevelIconRect();
        hideUnhideNextPrevButton();
        updateCoinToPurchaseText();
        hideUnHideUnlockButton();

    }
    public void onPreviousButtonClicked()
    {
        mButtonAudioSource.Play();
        levelIndexShowing = Mathf.Max(0, levelIndexShowing - 1);
        changeLevelIcon();
        hideUnhideNextPrevButton();
        updateCoinToPurchaseText();
        hideUnHideUnlockButton();
        adjustLevelIconRect();
    }

    public void onLevelUnlockButtonCliced()
    {
        // onPurchaseCarAtIndex returns false when the buy fails, which is shown as not enough
        // coins; the refresh below runs either way, so the coin total and buttons reflect any
        // spend.
        if (!mPriceManager.onPurchaseCarAtIndex(levelIndexShowing))
        {
            mNotSufficientCoinGameobject.SetActive(true);
            mUnlockErrorAudioSource.Play();
        }
        else
        {
            // Avoids restarting the sound while it is still playing from an earlier unlock.
            if(!mUnlockAudioSource.isPlaying)
                mUnlockAudioSource.Play();
        }

        updateTotalCoinCount();
        hideUnHideUnlockButton();
        changeLevelIcon();
        adjustLevelIconRect();
    }

    public void hidePopupNotSufficientCoin()
    {
        mNotSufficientCoinGameobject.SetActive(false);
        mButtonAudioSource.Play();
    }

    public void onOKButtonClicked()
    {
        // Stores the chosen level in GameManager before leaving, so other scenes read it through
        // getCurrentLevelIndex.
        GameManager.instance.setCurrentLevelIndex(levelIndexShowing); 
        onUnloadLevelSelectionScene();
        mButtonAudioSource.Play();
    }

    private void hideUnhideNextPrevButton()
    {
        // Index 0 hides Previous, the last index hides Next, and any index in between shows both.
        if(levelIndexShowing == 0)
        {
            mPreviousButton.SetActive(false);
            mNextButton.SetActive(true);
        }
        else if(levelIndexShowing == (GameManager.instance.COIN_REQUIRED.Length-1))
        {
            mPreviousButton.SetActive(true);
            mNextButton.SetActive(false);
        }
        else
        {
            mPreviousButton.SetActive(true);
            mNextButton.SetActive(true);
        }
    }

    private void hideUnHideUnlockButton()
    {
        // Exactly one of Unlock and OK is active: OK for open levels, Unlock for the rest.
        if (mPriceManager.getHasCarPurchased(levelIndexShowing) || GameManager.instance.hasUnlockedAllVehicles())
        {
            mUnlockButtonGameobject.SetActive(false);
            mOkButtonGameobject.SetActive(true);
        }
        else
        {
            mUnlockButtonGameobject.SetActive(true);
            mOkButtonGameobject.SetActive(false);
        }
    }

    private void updateCoinToPurchaseText()
    {
        // Leaves the previous text in place when the index is past the COIN_REQUIRED range.
        if (levelIndexShowing >= GameManager.instance.COIN_REQUIRED.Length)
        {
            return;
        }

        // D3 pads to at least three digits, so 45 shows as 045 and 1200 stays 1200.
        mCoinRequiredText.text = mPriceManager.getCarPurchaseCoinCount(levelIndexShowing).ToString("D3");
    }
    private void changeLevelIcon()
    {
        if (mPriceManager.getHasCarPurchased(levelIndexShowing) || GameManager.instance.hasUnlockedAllVehicles())
        {
            levelIcon.sprite = spriteLevelIconUnLock[levelIndexShowing];
        }
        else
        {
            levelIcon.sprite = spriteLevelIconLock[levelIndexShowing];
        }
    }

    public void updateTotalCoinCount()
    {
        // The coin total comes from PlayerPrefs under the key GameManager.instance.STAR_TEXT and
        // is 0 when unset.
        totalCoinCountText.text = PlayerPrefs.GetInt(GameManager.instance.STAR_TEXT, 0).ToString("D3");
    }


    public void showUnlockAllVehiclesInAppPurchase()
    {
        GameManager.instance.getInAppPurchaseController().buyUnlockAllVehiclesInAppPurchase();
    }


    /// <summary>
    /// Redraws everything a purchase can change and closes the not-enough-coins popup, which also
    /// plays the button sound.
    /// </summary>
    public void refreshButtonState()
    {
        updateTotalCoinCount();
        hideUnHideUnlockButton();
        changeLevelIcon();
        hidePopupNotSufficientCoin();
        adjustLevelIconRect();
    }


    private void adjustLevelIconRect()
    {
        levelIcon.SetNativeSize();
        // Scales the native-size image so its shorter side measures 200 units; a 400 by 250 sprite
        // gets scale 200 / 250 = 0.8.
        levelIcon.rectTransform.localScale = Vector3.one * 200 / Mathf.Min(levelIcon.rectTransform.rect.width, levelIcon.rectTransform.rect.height);

    }
}
