/*
 * Switches every BoxCollider2D listed in mBoxColliders on or off together, and hands the car's
 * effect object to callers.
 */
using UnityEngine;

public class CarPhysicsActiveDeactiveController : MonoBehaviour
{
    public BoxCollider2D[] mBoxColliders;
    public GameObject mCarEffectGameObject;

	void Start ()
    {
		
	}

    public void deactivateCarPhysics()
    {
        foreach(BoxCollider2D c in mBoxColliders)
        {
            c.enabled = false;
        }
    }

    public void activateCarPhysics()
    {
        foreach (BoxCollider2D c in mBoxColliders)
        {
            c.enabled = true;
        }
    }

    public GameObject getCarEffectGameObject()
    {
        return mCarEffectGameObject;
    }
}
