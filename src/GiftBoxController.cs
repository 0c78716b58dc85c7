using UnityEngine;

/// <summary>
/// The gift box on the game-over screen: tapping it adds its coins and starts the game count again.
/// </summary>
public class GiftBoxController : MonoBehaviour
{
    public GameObject mGiftBoxGameObject;

    public void enableGiftBox()
    {
        mGiftBoxGameObject.SetActive(true);
    }

    public void disableGiftBox()
    {
        mGiftBoxGameObject.SetActive(false);
    }

    public void onTapGiftBoxIcon(int coins)
    {
        PlayerPrefs.SetInt(GameManager.instance.STAR_TEXT, PlayerPrefs.GetInt(GameManager.instance.STAR_TEXT, 0) + coins);
        // LevelManager counts the games from here to the next box.
        PlayerPrefs.SetInt(GameManager.instance.GAME_COUNT_LAST_GIFT_BOX, 0);
        disableGiftBox();
    }
}
