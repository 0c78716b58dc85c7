/*
 * Leaves a short-lived copy of the car behind when it flips. A prefab instance under
 * mCarFadeOutTransform takes the car's position, scale, rotation and the given sprite, and a
 * coroutine on this component destroys it one second later.
 */
using System.Collections;
using UnityEngine;

public class CarFlipEffectController : MonoBehaviour
{

    public Transform mCarFadeOutTransform;
    public GameObject mCarFadeOutPrefab;

    public void showFilpEffect(Sprite carSprite,Transform currentTransform)
    {
        GameObject mObj = Object.Instantiate(mCarFadeOutPrefab, mCarFadeOutTransform, false);
        mObj.transform.position = currentTransform.position;
        mObj.transform.localScale = currentTransform.localScale;
        mObj.transform.rotation = currentTransform.rotation;

        SpriteRenderer mSpriteRenderer = mObj.GetComponent<SpriteRenderer>();
        mSpriteRenderer.sprite = carSprite;
        StartCoroutine(destroy(mObj));
    }

    private IEnumerator destroy(GameObject obj)
    {
        yield return new WaitForSeconds(1);
        Destroy(obj);
    }
}
