/*
 * On start, shows the sprite at the level index stored in GameManager and sizes it as the level
 * picker does, scaling the native-size image so its shorter side measures 200 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuSelectedVehicleController : MonoBehaviour
{
    //Icons
    public Image mVehicleImage;
    public Sprite[] vehicleSpriteSelectedLevel;

    // Use this for initialization
    void Start()
    {
        mVehicleImage.sprite = vehicleSpriteSelectedLevel[GameManager.instance.getCurrentLevelIndex()];
        adjustLevelIconRect();
    }

    private void adjustLevelIconRect()
    {
        mVehicleImage.SetNativeSize();
        mVehicleImage.rectTransform.localScale = Vector3.one * 200 / Mathf.Min(mVehicleImage.rectTransform.rect.width, mVehicleImage.rectTransform.rect.height);
    }
}
