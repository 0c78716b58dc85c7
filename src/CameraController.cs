using UnityEngine;

/// <summary>
/// Keeps every camera in step with the car and pushes background cameras up or down against the
/// car's vertical speed for parallax.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Camera[] mCamerasMovingSameVelocity; // cameras with speed equal to car
    public Camera[] mBackgroundPerspectiveCameras; // Perpective background cameras

    // Cameras with slow move(perspective effect) with speed relative to car
    public float[] perspectiveCameraShiftRelativeVelocity; // Shift perspective camera up or down with this factor
    public float[] perspectiveCameraMaxYOffset; // max y offset
    public CarSpawnController mCarSpawnController;
    public bool followYAxis;
    private float carLastYPosition;

    public float smoothTime = 0.3F;
    private Vector3 velocity = Vector3.zero;
    private Vector3[] velocityPerspective;
    private float time;
    private float lastCameraUpdateTime = -1;
    private float carMaxOffset = 5;
    public float cameraTimeToReachMaxOffset = 0.5f; // time taken to reach camera offset max

    private void Start()
    {
        // The look-ahead offset scales with the shorter screen side, e.g. a 1080 by 1920 screen
        // gives 1080 * 0.7 = 756 units.
        carMaxOffset = Mathf.Min(GameManager.instance.getScreenHeight(), GameManager.instance.getScreenWidth()) * 0.7f;
        velocityPerspective = new Vector3[mBackgroundPerspectiveCameras.Length];
    }

    /// <summary>
    /// Update camera position, so your car follow this pattern C->/path->
    /// </summary>
    public void updateCameraPosition(Vector3 carPositionOnCollider, Vector3 dirCarFacing, bool doSmoothPositionUpdate, bool isAtTop, float positionSmoothFactor)
    {
        if (mCamerasMovingSameVelocity.Length == 0)
        {
            return;
        }

        if (mCarSpawnController == null)
        {
            return;
        }

        if (!doSmoothPositionUpdate)
        {
            // A hard snap restarts the look-ahead ramp, so the offset grows from zero again over
            // cameraTimeToReachMaxOffset.
            time = 0;
        }

        // There aren't just two cameras many are there to add background parallax.
        // Calculate the offset in X axis from car so that car is shifted a bit lefy
        // so that you see the road ahead of you.
        float percentOfMaxOffset = time / cameraTimeToReachMaxOffset;
        // Offset ramps linearly and caps at carMaxOffset once time reaches
        // cameraTimeToReachMaxOffset; with 0.5 s and 0.25 s elapsed it is half of carMaxOffset.
        Vector3 target = carPositionOnCollider + (dirCarFacing * Mathf.Lerp(0, carMaxOffset, Mathf.Min(1, percentOfMaxOffset)));
        // Z always comes from the first camera, and Y does too unless followYAxis is set.
        target = new Vector3(target.x, followYAxis ? target.y : mCamerasMovingSameVelocity[0].transform.position.y, mCamerasMovingSameVelocity[0].transform.position.z);
        Vector3 cameraPosition = mCamerasMovingSameVelocity[0].transform.position;
        // The first call has no earlier timestamp, so the delta is zero rather than the whole time
        // since startup.
        float timeDelta = lastCameraUpdateTime == -1 ? 0 : Time.time - lastCameraUpdateTime;
        // Maximum camera speed is five times the car's normal velocity, so the camera can catch up
        // but cannot jump.
        Vector3 smoothedPos = doSmoothPositionUpdate ? Vector3.SmoothDamp(cameraPosition, target, ref velocity, smoothTime * positionSmoothFactor, mCarSpawnController.getCarController().velocityNormal * 5, timeDelta) : target;

        // Set the main camera position.
        for (int i = 0; i < mCamerasMovingSameVelocity.Length; i++)
        {
            mCamerasMovingSameVelocity[i].transform.position = smoothedPos;
        }

        // Move perspective camera, measure y diff in frame. this gives us rough estimate of y velocity of car.
        applyRelativeMotionUpDownToBackgroundCameras(timeDelta, target, doSmoothPositionUpdate, positionSmoothFactor);

        // Recorded after the background cameras move so the next call measures this frame's
        // vertical motion.
        carLastYPosition = mCarSpawnController.getCurrentCarInstance().transform.position.y;
        lastCameraUpdateTime = Time.time;
        time += timeDelta;
    }

    private void applyRelativeMotionUpDownToBackgroundCameras(float timeDelta, Vector3 target, bool doSmoothPositionUpdate, float positionSmoothFactor)
    {
        float carVelocity = 0;

        if (timeDelta > 0)
        {
            // Vertical speed is estimated from the car's Y change between camera updates; it is
            // only computed when time has passed, which avoids dividing by zero.
            carVelocity = (mCarSpawnController.getCurrentCarInstance().transform.position.y - carLastYPosition) / timeDelta;
            carVelocity = Mathf.Min(carVelocity, mCarSpawnController.getCarController().getCarVelocity());
        }

        for (int i = 0; i < mBackgroundPerspectiveCameras.Length; i++)
        {
            // The offset arrays must be at least as long as mBackgroundPerspectiveCameras. The
            // down shift is clamped to plus or minus perspectiveCameraMaxYOffset[i]. Each background
            // camera keeps its own smoothing velocity.
            Vector3 perspectivePosUpdate = doSmoothPositionUpdate ? Vector3.SmoothDamp(mBackgroundPerspectiveCameras[i].transform.position, target + Vector3.down * Mathf.Clamp(carVelocity * perspectiveCameraShiftRelativeVelocity[i] * timeDelta, -perspectiveCameraMaxYOffset[i], perspectiveCameraMaxYOffset[i]), ref velocityPerspective[i], smoothTime * positionSmoothFactor, Mathf.Infinity, timeDelta) : target;
            mBackgroundPerspectiveCameras[i].transform.position = perspectivePosUpdate;
        }
    }
}
