/*
 * Holds how one path piece is set up: prefab index, scale, rotation, whether its colliders are
 * swapped and its ends reversed, and which side may hold an obstacle. Everything is set in the
 * constructor and only read back through getters.
 */
using UnityEngine;

public class PathStateInfo {
    /// <summary>
    /// NONE matches neither branch in MeshShapeController, so a piece with it gets no obstacle and
    /// no road objects.
    /// </summary>
    public enum OBSTRACLE_POSITION
    {
        NONE = 0,
        BOTH = 1,
        TOP = 2,
        BOTTOM = 3
    }

    private Vector3 scale;
    private int prefabIndex;
    private Quaternion rotation;
    private bool bringEndToFront;
    private bool doSwapColliders;
    private OBSTRACLE_POSITION mPossibleObstraclePosition;

    public PathStateInfo(int index, Vector3 scale, Quaternion rotate, bool swapCollider, bool bringEndToFront, OBSTRACLE_POSITION mPos)
    {
        this.scale = scale;
        this.prefabIndex = index;
        this.rotation = rotate;
        this.doSwapColliders = swapCollider;
        this.bringEndToFront = bringEndToFront;
        this.mPossibleObstraclePosition = mPos;
    }

    public OBSTRACLE_POSITION getPossibleObstraclePosition()
    {
        return mPossibleObstraclePosition;
    }

    public int getPathPrefabIndex()
    {
        return prefabIndex;
    }
    public Vector3 getScale()
    {
        return scale;
    }

    public Quaternion getRotation()
    {
        return rotation;
    }

    public bool getSwapColliders()
    {
        return doSwapColliders;
    }

    public bool getbringEndToFront()
    {
        return bringEndToFront;
    }
}
