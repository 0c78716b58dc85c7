/*
 * Holds a rotation and position, fixed at construction, that MeshShapeController computes and
 * applies to spawned road objects.
 */
using UnityEngine;

public class PositionInfo{

    private Quaternion mRotation;
    private Vector3 mPosition;

    public PositionInfo(Quaternion rotation, Vector3 position)
    {
        mRotation = rotation;
        mPosition = position;
    }

    public Vector3 getPosition()
    {
        return mPosition;
    }

    public Quaternion getRotation()
    {
        return mRotation;
    }

}
