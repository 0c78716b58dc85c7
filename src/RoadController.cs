using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the road ahead of the car from LevelData's patterns, one segment at a time. Each segment
/// is moved so that its top curve starts where the road so far ends, and its path points are handed
/// to the car. The first segment of a road carries nothing and makes the car.
/// </summary>
public class RoadController : MonoBehaviour
{
    // Segments kept ahead of the one the car is on.
    public int renderSegmentsAhead = 3;
    // Shares of the segments that carry an obstacle, a boost or a dustbin; the rest carry coins.
    public float obstracleShare = 0.5f;
    public float boostShare = 0.05f;
    public float dustbinShare = 0.1f;

    private LevelData mLevelData;
    private LevelManager mLevelManager;
    private CarSpawnController mCarSpawnController;
    private List<GameObject> mRoadSegments = new List<GameObject>();
    // Each segment's top path in world space, in road order; its count numbers the segments.
    private List<Vector2[]> mRoadPaths = new List<Vector2[]>();
    private int carSegmentIndex = 0;

    void Start()
    {
        mLevelData = GetComponent<LevelData>();
        mLevelManager = GetComponent<LevelManager>();
        mCarSpawnController = GetComponent<CarSpawnController>();
        renderRoadSegment();
    }

    void Update()
    {
        GameObject mCar = mCarSpawnController.getCurrentCarInstance();
        if (mCar == null)
        {
            return;
        }

        // The car has moved on to the next segment once that one's path is the nearer.
        if (carSegmentIndex + 1 < mRoadPaths.Count && getDistanceToPath(mCar.transform.position, mRoadPaths[carSegmentIndex + 1]) < getDistanceToPath(mCar.transform.position, mRoadPaths[carSegmentIndex]))
        {
            carSegmentIndex++;
        }
        if (mRoadPaths.Count - carSegmentIndex <= renderSegmentsAhead)
        {
            renderRoadSegment();
        }
    }

    private float getDistanceToPath(Vector2 position, Vector2[] path)
    {
        float distance = Mathf.Infinity;
        foreach (Vector2 point in path)
        {
            distance = Mathf.Min(distance, Vector2.Distance(position, point));
        }
        return distance;
    }

    private void renderRoadSegment()
    {
        PathStateInfo mPathStateInfo = mLevelData.getSegmentPathStateInfo();
        GameObject mSegment = Instantiate(mLevelData.getPrefabArray()[mPathStateInfo.getPathPrefabIndex()]);
        mSegment.transform.rotation = mPathStateInfo.getRotation();
        mSegment.transform.localScale = mPathStateInfo.getScale();
        mRoadSegments.Add(mSegment);

        // One roll picks what the segment carries; the first one's roll passes every share, so it
        // carries nothing.
        bool isFirstSegment = mRoadPaths.Count == 0;
        float roll = isFirstSegment ? 2 : Random.value;
        bool doRenderObstracle = roll < obstracleShare;
        bool doRenderBoost = !doRenderObstracle && roll < obstracleShare + boostShare;
        bool doRenderDustbin = !doRenderObstracle && !doRenderBoost && roll < obstracleShare + boostShare + dustbinShare;
        bool doRenderCoin = roll <= 1 && !doRenderObstracle && !doRenderBoost && !doRenderDustbin;

        MeshShapeController mMeshShapeController = mSegment.GetComponent<MeshShapeController>();
        mMeshShapeController.drawBezierCurveFromGivenPoints(mPathStateInfo.getPossibleObstraclePosition(), mPathStateInfo.getbringEndToFront(),
            mPathStateInfo.getSwapColliders(), mCarSpawnController, doRenderObstracle, doRenderBoost, doRenderCoin, doRenderDustbin);
        mMeshShapeController.drawTopBuildingLine();
        mMeshShapeController.drawBottomBuildingLine();

        // The top and bottom collider points share one frame, the top collider's.
        Transform mColliderTransform = mMeshShapeController.mTopColliderCreatorScript.transform;
        Vector2[] pointsTop = mMeshShapeController.mTopColliderCreatorScript.getColliderPoints();
        Vector2[] pointsBottom = mMeshShapeController.mBottomGroundColliderCreatorScript.getColliderPoints();
        // The road starts at the origin; each segment where the one before ends.
        Vector2 roadEndPoint = Vector2.zero;
        if (!isFirstSegment)
        {
            Vector2[] lastPath = mRoadPaths[mRoadPaths.Count - 1];
            roadEndPoint = lastPath[lastPath.Length - 1];
        }
        mSegment.transform.position += (Vector3)roadEndPoint - mColliderTransform.TransformPoint(pointsTop[0]);
        Vector2[] worldPath = new Vector2[pointsTop.Length];
        for (int i = 0; i < pointsTop.Length; i++)
        {
            worldPath[i] = mColliderTransform.TransformPoint(pointsTop[i]);
        }
        mRoadPaths.Add(worldPath);
        mSegment.GetComponent<MeshRecycler>().setMeshIndex(mRoadPaths.Count);

        if (isFirstSegment)
        {
            mLevelManager.hasPathInstantiated(worldPath[0]);
        }
        mCarSpawnController.getCarController().addElementsToArray(pointsTop, pointsBottom, mColliderTransform);
    }

    public int getmeshRenderCount()
    {
        return mRoadPaths.Count;
    }

    /// <summary>
    /// Destroys the road and starts a new one from the first pattern, with a new car.
    /// </summary>
    public void resetRoadController()
    {
        foreach (GameObject mSegment in mRoadSegments)
        {
            if (mSegment != null)
            {
                Destroy(mSegment);
            }
        }
        mRoadSegments.Clear();
        mRoadPaths.Clear();
        carSegmentIndex = 0;
        mLevelData.resetLevelData();
        renderRoadSegment();
    }
}
