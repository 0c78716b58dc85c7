/*
 * Passes the obstacle blast animation's completion on to the assigned CarCollisionDetection.
 */
using UnityEngine;

public class ObstracleBlastAnimCompleteListner : MonoBehaviour {

    public CarCollisionDetection mCarCollisionDetection;

	public void onObstracleBlastAnimationCompleted()
    {
        mCarCollisionDetection.onBlastAnimationComplete();
    }

}
