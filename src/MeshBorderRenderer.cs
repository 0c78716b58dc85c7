/*
 * Wraps a LineRenderer that traces a mesh edge: drawBorder converts the 2D points to 3D with z at
 * 0 and replaces all of the line's points with them, and the other methods turn the line off or
 * read and set its width multiplier.
 */
using UnityEngine;

public class MeshBorderRenderer : MonoBehaviour
{
    public LineRenderer mLineRenderer;

    // Use this for initialization
    void Start()
    {

    }

    public void drawBorder(Vector2[] topColliderPoints)
    {
        Vector3[] vector3Points = new Vector3[topColliderPoints.Length];
        for (int i = 0; i < vector3Points.Length; i++)
        {
            vector3Points[i] = topColliderPoints[i];
        }
        mLineRenderer.positionCount = vector3Points.Length;
        mLineRenderer.SetPositions(vector3Points);
    }

    public void disable()
    {
        mLineRenderer.enabled = false;
    }

    public float getLineRendererWidth()
    {
        return mLineRenderer.widthMultiplier;
    }

    public void setLineRendererWidth(float width)
    {
        mLineRenderer.widthMultiplier = width;
    }
}
