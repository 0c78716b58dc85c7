/*
 * Builds a flat ground mesh from two rows of points: drawCurveFromPoints joins the top and bottom
 * rows into one outline, passes it to Triangulator, and writes the vertices, UVs and triangles
 * into a Mesh it reuses across calls. The MeshFilter, MeshRenderer and Mesh are fetched or created
 * lazily on the first draw, so nothing depends on Start. getMeshWidth reads the bounds of the last
 * built mesh and returns 0 before any draw.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshRenderScript : MonoBehaviour
{
    public string sortingLayerName = "ground";
    public int sortingOrder = 0;
    MeshFilter mMeshFilter;
    Mesh mMesh;
    MeshRenderer mMeshRenderer;
    
    // Use this for initialization
    void Start()
    {

    }

    public void drawCurveFromPoints(Vector2[] topPoints, Vector2[] bottomPoints)
    {
        Debug.Log("Draw Curve " + gameObject.name);
        if (mMeshFilter == null)
        {
            mMeshFilter = GetComponent<MeshFilter>();
        }
        if (mMesh == null)
        {
            mMesh = new Mesh();
        }

        if (mMeshRenderer == null)
        {
            mMeshRenderer = GetComponent<MeshRenderer>();
        }

        // Reapplied on every draw, so changes to the public sorting fields take effect at the next
        // redraw.
        mMeshRenderer.sortingLayerName = sortingLayerName;
        mMeshRenderer.sortingOrder = sortingOrder;

        List<Vector2> edgeVertices = new List<Vector2>();
        edgeVertices.AddRange(topPoints);
        // The outline is the top points followed by the bottom points; the v coordinate below
        // relies on this order to tell the two rows apart.
        edgeVertices.AddRange(bottomPoints);

        int vertexCount = edgeVertices.Count;
        Vector3[] vertices = new Vector3[vertexCount];
        Vector2[] uv = new Vector2[vertexCount];
        float maxX = 0f, maxY = 0f, minX = 0f, minY = 0f;
        if (vertexCount > 0)
        {
            maxX = edgeVertices[0].x;
            maxY = edgeVertices[0].y;
            minX = edgeVertices[0].x;
            minY = edgeVertices[0].y;
        }
        for (int i = 0; i < vertexCount; i++)
        {
            Vector2 point = edgeVertices[i];

            if (point.x > maxX)
                maxX = point.x;
            if (point.y > maxY)
                maxY = point.y;
            if (point.x <= minX)
                minX = point.x;
            if (point.y <= minY)
                minY = point.y;
        }
        float width = (maxX - minX);
        float height = (maxY - minY);

        Vector2 lastEdgePoint = edgeVertices[vertexCount - 1];
        for (int i = 0; i < vertexCount; i++)
        {
            Vector2 point = edgeVertices[i];
            vertices[i] = new Vector3(point.x, point.y, 0);
            Vector2 diff = (point - lastEdgePoint);
            // u is the x distance from the last outline point divided by the total width, and v is
            // 1 for top points and 0 for bottom ones; with width 10 and the last point at x = 0, a
            // point at x = 5 gets u = 0.5.
            uv[i] = new Vector2(diff.x / width, (i < topPoints.Length) ? 1 : 0);

        }

        Triangulator tr = new Triangulator(edgeVertices.ToArray());
        int[] triangles = tr.Triangulate();


        // The mesh is cleared first and vertices go before triangles, because Unity checks triangle
        // indices against the current vertex array, and a redraw may have fewer points.
        mMesh.Clear();
        mMesh.vertices = vertices;
        mMesh.triangles = triangles;
        mMesh.uv = uv;
        mMeshFilter.mesh = mMesh;
    }



    public float getAngle(Vector3 p1, Vector3 p2)
    {
        // Angle in degrees from p1 to p2, measured from the positive x axis, in the range -180 to
        // 180.
        return Mathf.Atan2(p2.y - p1.y, p2.x - p1.x) * 180 / Mathf.PI;
    }

    public float getSlope(Vector3 p1, Vector3 p2)
    {
        return (p2.y - p1.y) / (p2.x - p1.x);
    }

    public Mesh getMesh()
    {
        return mMesh;
    }

    public float getMeshWidth()
    {
        if (mMesh == null)
            return 0;
        return mMesh.bounds.size.x;
    }

}
