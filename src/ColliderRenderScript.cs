using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Samples quadratic Bezier curves from vertex and writes the points into the edge collider.
/// </summary>
public class ColliderRenderScript : MonoBehaviour
{
    public EdgeCollider2D colliderEdge;
    public Vector2[] vertex;
    public string sortingLayerName = "road_main";
    public int sortingOrder;

    private Vector2 lastPointOnCurve;
    private Vector2[] pointsBezier;
    public int resolution = 3;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //vertex pattern
    //0,1 = control,0,1 of curve 1
    //2 = control 2
    //3,4 = control 0,1 of curve 2
    //5 = control 2
    private Vector2[] getBezierPoints()
    {
        List<Vector2> pointsB = new List<Vector2>();

        // Vertices are read in groups of three: start, control and end. Any other length gives
        // only one point, lastPointOnCurve.
        if ((vertex.Length % 3) != 0)
        {
            Debug.LogError("Vertex length must be mulple of 3");
        }
        else
        {
            // Compute point on path controlPoint
            // ------------------------|f|--------|-------------|
            // controlPoint[0],(f1),controlPoint[1],(f2),controlPoint[2]

            for (int i = 0; i < vertex.Length; i = i + 3)
            {
                // Each curve gives resolution points. The last point is added once at the end, so
                // n curves yield n*resolution+1 points, e.g. 2 curves at 3 give 7.
                for (int j = 0; j <= resolution; j++)
                {
                    Vector2 point = CalculateQuadraticBezierPoint((float)j / resolution, vertex[i], vertex[i + 1], vertex[i + 2]);// calculate point on curve based on t (interpolation factor) 0(starting)->1(ending) if resolutiion is large, the interpolation factor changes by small amount.
                    if (j < resolution)
                    {
                        pointsB.Add(point);// discard last point in curve as its first point in next one.
                    }
                    else if (j == resolution)
                    {
                        lastPointOnCurve = point;
                    }
                }
            }
        }

        pointsB.Add(lastPointOnCurve);
        return pointsB.ToArray();
    }

    /// <summary>
    /// Calculate the point on a quadratic Bezier curve at t.
    /// </summary>
    private Vector2 CalculateQuadraticBezierPoint(float t, Vector2 p0, Vector2 p1, Vector2 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;

        Vector2 p = uu * p0; //first term
        p += 2 * u * t * p1; //second term
        p += tt * p2; //third term
        return p;
    }

    public Vector2[] DrawCurve()
    {
        Debug.Log("Draw Curve " + gameObject.name);

        if (colliderEdge == null)
        {
            return null;
        }

        pointsBezier = getBezierPoints();

        colliderEdge.points = pointsBezier;
        return pointsBezier;
    }

    public float getAngle(Vector3 p1, Vector3 p2)
    {
        return Mathf.Atan2(p2.y - p1.y, p2.x - p1.x) * 180 / Mathf.PI;
    }

    public float getSlope(Vector3 p1, Vector3 p2)
    {
        // Vertical points divide by zero and give infinity.
        return (p2.y - p1.y) / (p2.x - p1.x);
    }

    public void setVertex(Vector2[] vertex)
    {
        this.vertex = vertex;
    }

    public Vector2[] getColliderPoints()
    {
        if (colliderEdge == null)
        {
            return new Vector2[0];
        }

        return colliderEdge.points;
    }

    public void setResolution(int res)
    {
        resolution = res;
    }

    public Vector2[] getVertex()
    {
        return vertex;
    }
}
