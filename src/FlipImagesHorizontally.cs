/*
 * Turns an obstacle's sprites to face the car. When the car's right direction is more than 90
 * degrees from this object's, every listed sprite gets flipX set; the flag is never cleared here.
 */
using UnityEngine;

public class FlipImagesHorizontally : MonoBehaviour
{
    public SpriteRenderer[] mSpriteRenderers;
    void Start()
    {
    }

    public void flipHorizontallySpriteRenderer(GameObject mCarObject)
	{
        Vector2 carDirection = mCarObject.transform.TransformDirection(Vector3.right);
        Vector3 facingDirection = transform.TransformDirection(Vector3.right);
		float angle = Vector2.Angle(carDirection,facingDirection);

		foreach(SpriteRenderer mSpriteR in mSpriteRenderers)
		{
			if(angle > 90)
			{
				mSpriteR.flipX = true;
			}
		}

	}
}
