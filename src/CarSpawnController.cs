/*
 * Owns the current car. getNewCarInstance replaces any previous car with a fresh instance of the
 * current level's prefab, caches its components, places it and zeroes its travelled distance.
 * Other scripts reach the car and its parts through the getters, which return null until the first
 * spawn.
 */
using UnityEngine;

public class CarSpawnController : MonoBehaviour
{
    private GameObject mCurrentCar;
    public GameObject[] mCarPrefabs;
    public Transform mCarTransform;
    public Camera mCarCamera;

    private Rigidbody2D mCarRigidBody;
    private BoxCollider2D mBoxCollider;
    private CarPhysicsActiveDeactiveController mCarPhysicsActiveDeactiveController;
    private CarController mCarController;

    private void Start()
    {
    }

    /// <summary>
    /// CREATE NEW INSTANCE OF CAR (ON START UP/DEATH)
    /// </summary>
    public GameObject getNewCarInstance(Vector3 position)
    {
        // Destroy car if created already
        if (mCurrentCar != null)
        {
            Destroy(mCurrentCar);
        }

        // The level index picks the prefab, so mCarPrefabs needs an entry for every level index;
        // the car is parented to mCarTransform, keeping the prefab's local values.
        mCurrentCar = Object.Instantiate(mCarPrefabs[GameManager.instance.getCurrentLevelIndex()], mCarTransform, false);
        mCarRigidBody = mCurrentCar.GetComponent<Rigidbody2D>();
        mCarPhysicsActiveDeactiveController = mCurrentCar.GetComponent<CarPhysicsActiveDeactiveController>();
        mBoxCollider = mCurrentCar.GetComponent<BoxCollider2D>();
        mCarController = mCurrentCar.GetComponent<CarController>();
        // setPosition also snaps the camera to this position without smoothing, then lifts the car
        // carDistanceFromGround above it.
        mCarController.setPosition(position);
        mCarController.resetCar();

        return mCurrentCar;
    }

    public void focusCameraOnCar()
    {
        if (mCurrentCar == null)
            return;

        mCarController.focusCameraOnCarWithOutOffset();
    }

    public GameObject getCurrentCarInstance()
    {
        return mCurrentCar;
    }

    public CarPhysicsActiveDeactiveController getCarPhysicsActiveDeactiveController()
    {
        return mCarPhysicsActiveDeactiveController;
    }

    public Rigidbody2D getCarRigidbody()
    {
        return mCarRigidBody;
    }

    public BoxCollider2D getCarCollider()
    {
        return mBoxCollider;
    }

    public CarController getCarController()
    {
        return mCarController;
    }
}
