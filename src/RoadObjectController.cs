using UnityEngine;

/// <summary>
/// On the coin, boost and dustbin prefabs: what each does when the car runs into it.
/// </summary>
public class RoadObjectController : MonoBehaviour
{
    public enum ROAD_OBJECT_TYPE
    {
        COIN,
        BOOST,
        DUSTBIN
    }

    public ROAD_OBJECT_TYPE mRoadObjectType;
    public int coinPoint = 1;
    public float slowDownSec = 2;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.gameObject.tag.Equals("car"))
        {
            return;
        }

        LevelManager mLevelManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>();
        CarController mCarController = collision.gameObject.GetComponent<CarController>();
        if (mRoadObjectType == ROAD_OBJECT_TYPE.COIN)
        {
            mLevelManager.onTouchedRoadObejct(coinPoint);
            mCarController.increaseGemCount();
            mCarController.addCoinParticleEmitToCar();
            Destroy(gameObject);
        }
        else if (mRoadObjectType == ROAD_OBJECT_TYPE.BOOST)
        {
            mCarController.showBoostEffect();
        }
        else
        {
            mLevelManager.slowDownGameForSec(slowDownSec);
        }
    }
}
