/*
 * Makes an obstacle react to the car. Each frame it reads the car's state through the
 * CarSpawnController found on the main camera. While the car is boosted, it pauses the blast
 * animation and fades the obstacle's sprites. A car that is not boosted and enters the trigger is
 * deactivated, the level manager is told, and the blast animation and sound play. The animation's
 * completion callback then destroys the obstacle.
 */
using UnityEngine;

public class CarCollisionDetection : MonoBehaviour
{
    public Animator blastAnimator;

    private LevelManager mLevelManager;
    public string nameOfCollisionState;

    private CarSpawnController mCarSpawnController;
    public FlipImagesHorizontally mFlipImagesHorizontally;

    public AudioSource mObstracleAudioSource;
    public AudioClip mAudioClipStatic;
    public AudioClip mAudioClipCollide;

    private GameObject mMainCamera;
    public SpriteRenderer[] mObstracleRenderer;

    private void Start()
    {
        mMainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        mLevelManager = mMainCamera.GetComponent<LevelManager>();
        mCarSpawnController = mMainCamera.GetComponent<CarSpawnController>();
    }

    private void Update()
    {
        if (mCarSpawnController == null)
            return;

        if (mCarSpawnController.getCarController() == null)
            return;

        blastAnimator.SetBool("pause_anim", mCarSpawnController.getCarController().getCurrentCarState() == CarController.CARSTATE.BOOST);

        foreach (SpriteRenderer mR in mObstracleRenderer)
        {
            // Alpha is 0.1 while boosted and 1 otherwise; the color's RGB is set to white every
            // frame.
            mR.color = new Color(1, 1, 1, mCarSpawnController.getCarController().getCurrentCarState() == CarController.CARSTATE.BOOST ? 0.1f : 1f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (mLevelManager == null)
        {
            mLevelManager = mMainCamera.GetComponent<LevelManager>();
        }

        if (collision.gameObject.tag.Equals("car"))
        {
            CarController mCarController = collision.gameObject.GetComponent<CarController>();

            // A boosted car passes through the obstacle with no effect at all.
            if(mCarController.mCurrentCarState == CarController.CARSTATE.BOOST)
            {
                return;
            }

            mFlipImagesHorizontally.flipHorizontallySpriteRenderer(collision.gameObject);
            mCarController.disableCarOnCollision();
            mLevelManager.onCollidedWithObstracle();
            blastAnimator.Play(nameOfCollisionState);
            playCollideAudio();
            Debug.Log("Collision");
        }
    }

    /// <summary>
    /// Callback from Pulverize animation
    /// </summary>
    public void onBlastAnimationComplete()
    {
        Destroy(gameObject);
    }

    private void playCollideAudio()
    {
        // Looping is turned off so the collision clip plays once, replacing whatever clip the
        // source held.
        mObstracleAudioSource.loop = false;
        mObstracleAudioSource.clip = mAudioClipCollide;
        mObstracleAudioSource.Play();
    }
}
