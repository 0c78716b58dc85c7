/*
 * Sets the animator's vehicle_select flag once at start, to true only when the saved coin balance
 * covers the first price in COIN_REQUIRED.
 */
using UnityEngine;

public class VehicleSelectButtonContoller : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (PlayerPrefs.GetInt(GameManager.instance.STAR_TEXT, 0) >= GameManager.instance.COIN_REQUIRED[0])
        {
            mVehicleSelectAnimator.SetBool("vehicle_select", true);
            
        }
        else
        {
            mVehicleSelectAnimator.SetBool("vehicle_select", false);
            
        }
	}

    public Animator mVehicleSelectAnimator;
}
