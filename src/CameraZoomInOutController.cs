/*
 * Animates the orthographic size of a group of cameras between a starting size and that size times
 * cameraZoomOutSizePercent. zoomOutCamera and zoomInCamera each pick one direction, reset the
 * shared timer and remember the first camera's current size, and Update then lerps every camera
 * from that size toward the target.
 */
using UnityEngine;

public class CameraZoomInOutController : MonoBehaviour
{
    public Camera[] mCamerasZoomInOut;
    public float cameraZoomOutSizePercent = 1.5f;
    public float zoomInOutTime = 0.5f;
    private float time;
    /// <summary>
    /// -1 marks sizes not yet read in Start; Update does nothing until both are set.
    /// </summary>
    private float cameraInitialSize = -1;
    private float cameraFinalSize = -1;
    private float cameraCurrentSize = -1;
    private bool doZoomInCamera;
    private bool doZoomOutCamera;

    private void Start()
    {
        cameraInitialSize = mCamerasZoomInOut[0].orthographicSize;
        cameraFinalSize = cameraInitialSize * cameraZoomOutSizePercent;
    }

    private void Update()
    {
        if (cameraInitialSize == -1)
            return;

        if (cameraFinalSize == -1)
            return;

        // Unscaled time keeps the zoom moving while Time.timeScale is 0 or slowed.
        time += Time.unscaledDeltaTime;

        if (doZoomOutCamera)
        {
            // Example: with zoomInOutTime 0.5, after 0.25 s perct is 0.5 and the size sits
            // halfway; Lerp clamps perct above 1, so the size holds at the target until the flag
            // clears.
            float perct = time / zoomInOutTime;
            float currentSize = Mathf.Lerp(cameraCurrentSize, cameraFinalSize, perct);

            foreach (Camera camera in mCamerasZoomInOut)
            {
                camera.orthographicSize = currentSize;
            }
            if (perct > 1)
            {
                doZoomOutCamera = false;
            }
        }

        if (doZoomInCamera)
        {
            float perct = time / zoomInOutTime;
            float currentSize = Mathf.Lerp(cameraCurrentSize, cameraInitialSize, perct);

            foreach (Camera camera in mCamerasZoomInOut)
            {
                camera.orthographicSize = currentSize;
            }
            if (perct > 1)
            {
                doZoomInCamera = false;
            }
        }
    }

    public void zoomOutCamera()
    {
        doZoomOutCamera = true;
        doZoomInCamera = false;
        time = 0;
        cameraCurrentSize = mCamerasZoomInOut[0].orthographicSize;
    }

    public void zoomInCamera()
    {
        doZoomInCamera = true;
        doZoomOutCamera = false;
        time = 0;
        cameraCurrentSize = mCamerasZoomInOut[0].orthographicSize;
    }

    public void resetCamera()
    {
        if (mCamerasZoomInOut[0].orthographicSize > cameraInitialSize) // shrink after blowup
        {
            zoomInCamera();
        }
    }
}
