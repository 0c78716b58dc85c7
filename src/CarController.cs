using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the car along points sampled from the top and bottom path colliders, choosing the list
/// from the sign of localScale.y.
/// </summary>
public class CarController : MonoBehaviour
{
    private CarFlipEffectController mCarFlipEffectController;
    public SpriteRenderer mCarSpriteRenderer;
    public Sprite mNormalSprite, mDamageSprite, mCarCompleteSpriteWithWheels, mSpriteBoosted;

    public enum CARSTATE
    {
        NORMAL,
        BOOST,
        DAMAGED,
        STOPPED
    }

    private LevelManager mLevelManager;
    public BoxCollider2D mBoxColliderCar;
    public float carDistanceFromGround = 1;
    public float velocityNormal = 25; // normal velocity
    public float velocityNormalMax = 30; // normal velocity
    public float velocityBoosted = 50; // boosted velocity
    public float acceleration = 5; //velocity acceleration
    private float velocity = 0;
    private float targetVelocity;
    private int currentIndex = 0;
    public ParticleSystem mSmokeParticleSystem;
    public ParticleSystem mFireParticleSystem;
    public ParticleSystem mBoostParticleSystem;
    public GameObject mCoinParicleEmitPrefab;
    public GameObject mBoostCirclePrefab;
    public int increaseSpeedAfterGemCount = 6;

    private GameObject mCarCollidedWithGameObject;
    private float time = 0;
    private List<Vector2> pointsTop;
    private List<Vector2> pointsBottom;
    private List<Vector2> points;
    private float initialAngle;
    public CARSTATE mCurrentCarState = CARSTATE.NORMAL;
    private CameraController mCameraController;
    private float distanceCoveredByCar = 0;
    private int gemCountAfterLastSpeedIncrement = 0;


    public AudioSource mCarAudioSource;
    public AudioClip mCarIdleAudioClip;
    public AudioClip mCarMotionAudioClip;

    // Use this for initialization
    private void Start()
    {
        mLevelManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>();
        mCameraController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
        mCarFlipEffectController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CarFlipEffectController>();
        // Velocity itself starts at zero and accelerates up to targetVelocity.
        targetVelocity = velocityNormal;
    }

    // Update is called once per frame
    private void Update()
    {
        if(mCameraController == null)
        {
            mCameraController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
        }

        if (mCurrentCarState == CARSTATE.NORMAL && mCarSpriteRenderer.sprite != mNormalSprite)
        {
            mCarSpriteRenderer.sprite = mNormalSprite;
        }
        else if (mCurrentCarState == CARSTATE.DAMAGED && mCarSpriteRenderer.sprite != mDamageSprite)
        {
            mCarSpriteRenderer.sprite = mDamageSprite;
        }
        else if (mCurrentCarState == CARSTATE.BOOST && mCarSpriteRenderer.sprite != mSpriteBoosted)
        {
            mCarSpriteRenderer.sprite = mSpriteBoosted;
        }

        if (GameManager.instance.mCurrentGameState != GameManager.STATE.RUNNING)
        {
            // Any game state other than RUNNING forces the car to STOPPED with zero speed, so it
            // restarts from rest.
            mCurrentCarState = CARSTATE.STOPPED;
            velocity = 0;

            if (mCarAudioSource.clip != mCarIdleAudioClip)
            {
                mCarAudioSource.clip = mCarIdleAudioClip;

                if (!mCarAudioSource.isPlaying)
                {
                    mCarAudioSource.Play();
                }

                Debug.Log("set car idle clip");
            }
            return;
        }

        // Game logic runs here
        else if (GameManager.instance.mCurrentGameState == GameManager.STATE.RUNNING)
        {
            if (mCurrentCarState == CARSTATE.STOPPED)
                mCurrentCarState = CARSTATE.NORMAL;
            // Running the car motion sound
            if (mCurrentCarState == CARSTATE.NORMAL)
            {
                if (mCarAudioSource.clip != mCarMotionAudioClip)
                {
                    mCarAudioSource.clip = mCarMotionAudioClip;

                    if (!mCarAudioSource.isPlaying)
                    {
                        mCarAudioSource.Play();
                    }

                    Debug.Log("set car motion clip");
                }
            }

            // Velocity increment/decrement
            if (velocity < targetVelocity)
            {
                velocity += Time.deltaTime * acceleration;
                velocity = Mathf.Min(velocity, targetVelocity);
            }
            else if (velocity > targetVelocity)
            {
                // Slowing down happens at one fifth of the acceleration rate, so a speed boost
                // fades out gradually.
                velocity -= Time.deltaTime * acceleration * 0.2f;
            }
        }

        if (pointsTop == null || pointsBottom == null)
        {
            return;
        }

        // Needs at least two points in the lists before it can move.
        if ((currentIndex + 1) >= pointsTop.Count && (currentIndex + 1) >= pointsBottom.Count)
        {
            return;
        }

        time += Time.deltaTime;
        Vector2 point1 = points[currentIndex];
        Vector2 point2 = points[currentIndex + 1];
        float distanceBetweenPoints = Vector2.Distance(point2, point1);
        // Velocity must be above zero here; at zero this time becomes infinite and the car stays
        // still.
        float timeToTravesePath = distanceBetweenPoints / velocity;
        float posPerc = time / timeToTravesePath;

        if (time <= timeToTravesePath)
        {
            setCarOnLine(point1, point2, posPerc);
        }
        else
        {
            // Whole segments may be used up within one frame; any leftover time carries over into
            // the next segment. At the end of the points so far the car waits for more.
            while (time > timeToTravesePath && (currentIndex + 2) < points.Count) // continue to move path if time and path are left.
            {
                time = time - timeToTravesePath; // remove current path time from total time.
                // Both lists drop their leading point together so an index means the same spot on
                // either track, and currentIndex stays 0.
                pointsTop.RemoveAt(currentIndex); // remove current path element as done with current path.
                pointsBottom.RemoveAt(currentIndex); // remove current path element as done with current path.
                initialAngle = Vector2.SignedAngle(transform.TransformDirection(Vector2.right), Vector2.right); // get car angle after rotateation (not euler angle)
                point1 = points[currentIndex];
                point2 = points[currentIndex + 1];
                distanceBetweenPoints = Vector2.Distance(point2, point1); // get distance between path points
                timeToTravesePath = distanceBetweenPoints / velocity; // get time to traverse distance between points
                posPerc = time / timeToTravesePath; // get percent of movement on current point
                setCarOnLine(point1, point2, posPerc);// translate car to current translate position
            }
        }

        changeCarMotionAudioPitch();
    }

    private void changeCarMotionAudioPitch()
    {
        if(mCarAudioSource.clip == mCarMotionAudioClip)
        {
            // Pitch runs from 0.5 at rest to 1.5 at boosted speed, e.g. 25/50 gives 1.0.
            mCarAudioSource.pitch = Mathf.Lerp(0.5f, 1.5f, velocity/velocityBoosted);
        }
        else
        {
            mCarAudioSource.pitch = 1f;
        }

        Debug.Log("Car engine sound pitch " + mCarAudioSource.pitch);
    }

    /// <summary>
    /// Translate rotate car on line
    /// </summary>
    private void setCarOnLine(Vector2 currentPoint, Vector2 nextPoint, float perct)
    {
        bool isAtTop = getIsCarAtTop();
        // Picks the track for following segments from the car's current flip, so a flip takes
        // effect at the next segment.
        points = isAtTop ? pointsTop : pointsBottom;

        //  Normalise the points
        Vector2 dir = (nextPoint - currentPoint);
        dir = dir.normalized;

        // Rotate the car on path;
        float currentAngle = Vector2.SignedAngle(transform.TransformDirection(Vector2.right), dir);

        // Set position above path by some distance (to fit car u can say);
        Vector3 dirUp = Quaternion.Euler(0, 0, transform.localScale.y == 1 ? 90 : -90) * dir; // Direction up
        Vector3 pointOnPath = Vector3.Lerp(currentPoint, nextPoint, perct); // Point on path
        Vector2 autoPosition = pointOnPath + dirUp.normalized * carDistanceFromGround; // Position to keep car at carDistanceFromGround distance from path.

        // Increase Distance by amount covered
        distanceCoveredByCar += Vector2.Distance(autoPosition, transform.position);
        // Set the position of car:)
        transform.position = autoPosition;
        // Rotate the car.
        transform.RotateAround(transform.position, transform.TransformDirection(Vector3.forward), currentAngle);

        // upadate camera to ake car  parallel to car;
        // 'camera like speed as car umm kind of'

        // WANT TO SMOOTHEN CAMERA MOTION, WHEN CAR MOVE UPDAMP CAR.
        // IF I SMOOTHEN BOTH MOVE OUT OF SYNC.
        mCameraController.updateCameraPosition(pointOnPath, transform.TransformDirection(Vector3.right), true, isAtTop, mCurrentCarState == CARSTATE.BOOST ? 0.8f : 1);
    }

    /// <summary>
    /// Get top movement bool.
    /// </summary>
    public bool getIsCarAtTop()
    {
        return transform.localScale.y == 1;
    }

    public void addElementsToArray(Vector2[] pointsTopCollider, Vector2[] pointsBottomCollider, Transform mTransform)
    {
        if (pointsTop == null)
        {
            pointsTop = new List<Vector2>();
            points = pointsTop;
        }
        if (pointsBottom == null)
        {
            pointsBottom = new List<Vector2>();
        }

        // Index 0 is skipped, as each chunk's first point repeats the previous chunk's last one.
        // Points are converted into world space.
        for (int i = 1; i < pointsTopCollider.Length; i++)
        {
            pointsTop.Add(mTransform.TransformPoint(pointsTopCollider[i]));
        }
        for (int i = 1; i < pointsBottomCollider.Length; i++)
        {
            pointsBottom.Add(mTransform.TransformPoint(pointsBottomCollider[i]));
        }
        Debug.Log("Add path points to array " + pointsTop.Count + " " + pointsBottom.Count);
    }

    /// <summary>
    /// Set position of car.
    /// </summary>
    public void setPosition(Vector3 positionCar)
    {
        if (mCameraController == null)
        {
            mCameraController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
        }

        mCameraController.updateCameraPosition(positionCar, transform.TransformDirection(Vector3.right), false, true, 1);
        // Lifts the car above the given ground point, but always straight up in world space.
        transform.position = positionCar + Vector3.up * carDistanceFromGround;
    }

    /// <summary>
    /// Focus camera without offosett on car.
    /// </summary>
    public void focusCameraOnCarWithOutOffset()
    {
        // A smoothing factor of 0 is passed but has no effect, since smoothing is turned off.
        mCameraController.updateCameraPosition(transform.position, transform.TransformDirection(Vector3.right), false, true, 0);
    }

    /// <summary>
    /// RESET_CAR_DISTANCE
    /// </summary>
    public void resetCar()
    {
        distanceCoveredByCar = 0f;
    }

    /// <summary>
    /// Flip and shift
    /// </summary>
    public void flipAndShiftCar()
    {
        if(mCarFlipEffectController != null)
        {
            mCarFlipEffectController.showFilpEffect(mCarCompleteSpriteWithWheels,transform);
        }
        transform.localScale = new Vector3(1, -1 * transform.localScale.y, 1);
    }

    /// <summary>
    /// Show blast effect on contanct
    /// </summary>
    public void showBlastEffect()
    {
        mSmokeParticleSystem.Play();
        mFireParticleSystem.Play();
        mCarSpriteRenderer.enabled = false;
    }

    // DEBUG
    public void setCarLastCollidedWithGameobject(GameObject carCollidedWithGameObject)
    {
        mCarCollidedWithGameObject = carCollidedWithGameObject;
    }

    public GameObject getCarLastCollidedWithGameobject()
    {
        return mCarCollidedWithGameObject;
    }

    public CARSTATE getCurrentCarState()
    {
        return mCurrentCarState;
    }
    public void setCurrentCarState(CARSTATE mState)
    {
        mCurrentCarState = mState;
    }

    public float getCarVelocity()
    {
        return velocity;
    }

    public RaycastHit2D rayCastToGround(Vector2 point, Vector2 dir)
    {
        return Physics2D.Raycast(point, dir, Mathf.Infinity, LayerMask.GetMask("path_bottom"));
    }

    /// <summary>
    /// Adds a particle system as child and sets its duration to the given time
    /// </summary>
    /// <param name="mParticleSystemPrefab">particle system (on 0,0,0)</param>
    /// <param name="time">time</param>
    public void addParticleSystemForSec(GameObject mParticleSystemPrefab, float time)
    {
        GameObject mObj = Object.Instantiate(mParticleSystemPrefab, transform, false);

        ParticleSystem mParticleSystem = mObj.GetComponent<ParticleSystem>();

        if (mParticleSystem != null)
        {
            ParticleSystem.MainModule main = mParticleSystem.main;
            main.duration = time;

            mParticleSystem.Play();
        }
    }

    /// <summary>
    /// Increase target speed and reset it to normal after given seconds
    /// </summary>
    public void increaseSpeedToSpeed(float speed, float resetAfterSec)
    {
        targetVelocity = speed;

        // Started by name, so that stopping it by name ends an earlier reset timer.
        StopCoroutine("resetSpeedToNormal");
        StartCoroutine("resetSpeedToNormal", resetAfterSec);

        Debug.Log("increase speed to " + speed);
    }

    /// <summary>
    /// Reset soeed after  prefix time (SPEED_BOOST_TIME)
    /// </summary>
    private IEnumerator resetSpeedToNormal(float resetAfterSec)
    {
        yield return new WaitForSeconds(resetAfterSec);
        targetVelocity = velocityNormal;

        if(mCurrentCarState == CARSTATE.BOOST)
        {
            // Boost particles stop 5 s after the speed resets, and the state returns to NORMAL 3 s
            // after that.
            StartCoroutine("stopBoostEffect", 5f);
        }
    }

    private IEnumerator stopBoostEffect(float sec)
    {
        yield return new WaitForSeconds(sec);
        mBoostParticleSystem.Pause();

        if (mCurrentCarState == CARSTATE.BOOST) // wait until state is changed to normal;
        {
            StartCoroutine("changeStateToNormalAfterInterval", 3f);
        }
    }

    private IEnumerator changeStateToNormalAfterInterval(float sec)
    {
        yield return new WaitForSeconds(sec);
        mCurrentCarState = CARSTATE.NORMAL;
    }

    public void showBoostEffect()
    {
        // Add boost circle
        addParticleSystemForSec(mBoostCirclePrefab, 6);

        // Boost speed lasts 3 s and the whole boost state about 11 s in total, counted from the
        // latest boost: an earlier boost's timers are stopped.
        StopCoroutine("resetSpeedToNormal");
        StopCoroutine("stopBoostEffect");
        StopCoroutine("changeStateToNormalAfterInterval");
        mCurrentCarState = CARSTATE.BOOST;
        targetVelocity = velocityBoosted;

        // Pause in case if its paused later.
        if (!mBoostParticleSystem.isPlaying)
        {
            mBoostParticleSystem.Play();
        }

        StartCoroutine("resetSpeedToNormal", 3f);
        Debug.Log("Show boost");
    }

    /// <summary>
    /// Return Distance covered by car
    /// </summary>
    public float getDistanceCoveredByCar()
    {
        return distanceCoveredByCar;
    }

    /// <summary>
    ///  Show gem disappear effect.
    /// </summary>
    public void addCoinParticleEmitToCar()
    {
        addParticleSystemForSec(mCoinParicleEmitPrefab, 2);
    }

    /// <summary>
    /// Increase gem count
    /// </summary>
    public void increaseGemCount()
    {
        gemCountAfterLastSpeedIncrement++;
        // Every increaseSpeedAfterGemCount gems, the speed rises to velocityNormalMax for 4 s and
        // the count starts over.
        if (gemCountAfterLastSpeedIncrement >= increaseSpeedAfterGemCount)
        {
            increaseSpeedToSpeed(velocityNormalMax,4);
            gemCountAfterLastSpeedIncrement = 0;
        }
    }

    /// <summary>
    /// RESET WHILE GAME IS RESTARTING
    /// </summary>
    public void activateCar()
    {
        gameObject.SetActive(true);
    }

    public void resetCarFromGameover()
    {
        setCurrentCarState(CARSTATE.NORMAL);
        velocity = velocityNormal;
        targetVelocity = velocityNormal;
    }

    public void disableCarOnCollision()
    {
        gameObject.SetActive(false);
    }
}
