using UnityEngine;

public class FlipImagesHorizontally : MonoBehaviour
{
    public SpriteRenderer[] mSpriteRenderers;
    void Start()
    {
    }

    /// <summary>
    /// Flips the obstacle's sprites when the car approaches from the opposite side, that is at an
    /// angle over 90 degrees.
    /// </summary>
    public void flipHorizontallySpriteRenderer(GameObject mCarObject)
	{
        Vector2 carV = mCarObject.transform.TransformDirection(Vector3.right);
        Vector3 con = transform.TransformDirection(Vector3.right);
		float c = Vector2.Angle(carV,con);

		foreach(SpriteRenderer mSpriteR in mSpriteRenderers)
		{
			if(c > 90)
			{
				// Sprites are never unflipped here, so a flip stays in place.
				mSpriteR.flipX = true;
			}
		}

	}
}
