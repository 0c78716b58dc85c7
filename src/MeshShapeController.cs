/*
 * Builds and decorates one piece of a two-sided road from collider curves. generateMesh passes the
 * top points and the reversed bottom points to the mesh renderer, then draws both border lines and
 * a middle line; the building-line methods draw lines pushed outward from each curve.
 * drawBezierCurveFromGivenPoints is the main entry: it randomly picks one side, may place an
 * obstacle strip and obstacle at that curve's middle, and places boost, coin or dustbin objects on
 * the side the car is on. It then swaps and reverses the collider vertex sets as asked, redraws
 * both colliders and rebuilds the mesh, so all object placement reads the curves as they were
 * before that swap and reversal.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Because of this attribute Start also runs in the editor, so the LevelData lookup happens there
/// too.
/// </summary>
[ExecuteInEditMode]
public class MeshShapeController : MonoBehaviour
{
    /// <summary>
    /// The top and bottom curves supply points for the mesh, border lines, building lines and
    /// object placement; drawBezierCurveFromGivenPoints may swap or reverse their vertex sets.
    /// </summary>
    public ColliderRenderScript mTopColliderCreatorScript;
    public ColliderRenderScript mBottomGroundColliderCreatorScript;
    /// <summary>
    /// Only drawn as the middle line in generateMesh.
    /// </summary>
    public ColliderRenderScript mMiddleColliderCreatorScript;

    public MeshRenderScript mMeshRenderScript;

    public MeshBorderRenderer mTopMeshBorderRenderer;
    public MeshBorderRenderer mBottomMeshBorderRenderer;
    public MeshBorderRenderer mMiddleLineRenderer;
    public MeshBorderRenderer mBuildingTopLineRenderer;
    public MeshBorderRenderer mBuildingBottomLineRenderer;

    /// <summary>
    /// Path distance between road objects; getPointsOnCurveBeforeObstracle reads this field for
    /// every gap.
    /// </summary>
    public float distanceBetweenRoadObjects = 1.0f;
    /// <summary>
    /// Run lengths come from getRandomFrom(max, min), which truncates, so with 4 and 3 a run is 3
    /// objects unless Random.value is exactly 1; e.g. 3 + 1 * 0.7 = 3.7 becomes 3.
    /// </summary>
    public int maxConsecutiveRoadObejcts = 4;
    public int minConsecutiveRoadObejcts = 3;

    public GameObject[] mPrefabRoadObjects;
    public Transform mBGObjectTransform;
    public GameObject mPrefabDustbin;
    public GameObject mBoostPrefab;
    /// <summary>
    /// Found on the object tagged MainCamera, in Start and again in renderObstracle if still null,
    /// so obstacles can be placed before Start has run.
    /// </summary>
    private LevelData mLevelData;

    public GameObject mObstracleBGLineRendererPrefab;
    /// <summary>
    /// Path length the obstacle strip covers, half on each side of the curve's middle point.
    /// </summary>
    public float obstracleBackgroundWidth = 5;
    /// <summary>
    /// Line width of the obstacle strip and twice its largest offset from the curve, which is
    /// reached at the middle.
    /// </summary>
    public float obstracleBackgroundHeight = 0.2f;
    /// <summary>
    /// Used both as the building lines' width and, halved, as how far each point is pushed off its
    /// curve.
    /// </summary>
    public float heightBuildingLines = 1;
    public Transform mObstracleBGTransform;

    // Use this for initialization
    void Start()
    {
        if (mLevelData == null)
        {
            mLevelData = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelData>();
        }
    }

    /// <summary>
    /// reverseArray flips the bottom array in place and returns it, so the mesh renderer gets the
    /// top points followed by the bottom points in reverse order.
    /// </summary>
    public void generateMesh()
    {
        mMeshRenderScript.drawCurveFromPoints(mTopColliderCreatorScript.getColliderPoints(),
            reverseArray(mBottomGroundColliderCreatorScript.getColliderPoints()));
        mTopMeshBorderRenderer.drawBorder(mTopColliderCreatorScript.getColliderPoints());
        mBottomMeshBorderRenderer.drawBorder(mBottomGroundColliderCreatorScript.getColliderPoints());
        mMiddleLineRenderer.drawBorder(mMiddleColliderCreatorScript.getColliderPoints());
    }

    /// <summary>
    /// Offsets each top point by half of heightBuildingLines along its segment direction turned 90
    /// degrees counterclockwise; e.g. points (0,0) and (1,0) with height 1 give an offset of (0,
    /// 0.5). Needs at least two points.
    /// </summary>
    public void drawTopBuildingLine()
    {
        Vector2[] allPoints = mTopColliderCreatorScript.getColliderPoints();
        Vector2[] upperPoints = new Vector2[allPoints.Length];

        for (int i = 0; i < allPoints.Length; i++)
        {
            // Points after the first use their incoming segment; the first point has none, so it
            // uses the segment to the next point.
            if (i >= 1)
            {
                Vector2 dir = (allPoints[i] - allPoints[i - 1]);
                Vector2 perDir = Quaternion.Euler(0, 0, 90) * dir.normalized;
                upperPoints[i] = allPoints[i] + perDir * heightBuildingLines * 0.5f;
            }
            else
            {
                Vector2 dir = allPoints[i + 1] - allPoints[i];
                Vector2 perDir = Quaternion.Euler(0, 0, 90) * dir.normalized;
                upperPoints[i] = allPoints[i] + perDir * heightBuildingLines * 0.5f;
            }
        }
        mBuildingTopLineRenderer.setLineRendererWidth(heightBuildingLines);
        mBuildingTopLineRenderer.drawBorder(upperPoints);
    }
    /// <summary>
    /// Same as drawTopBuildingLine but turns the segment by -90 degrees, so (0,0) to (1,0) gives an
    /// offset of (0, -0.5), on the opposite side from the top line.
    /// </summary>
    public void drawBottomBuildingLine()
    {
        Vector2[] allPoints = mBottomGroundColliderCreatorScript.getColliderPoints();
        Vector2[] lowerPoints = new Vector2[allPoints.Length];
        for (int i = 0; i < allPoints.Length; i++)
        {
            if (i >= 1)
            {
                Vector2 dir = (allPoints[i] - allPoints[i - 1]);
                Vector2 perDir = Quaternion.Euler(0, 0, -90) * dir.normalized;
                lowerPoints[i] = allPoints[i] + perDir * heightBuildingLines * 0.5f;
            }
            else
            {
                Vector2 dir = allPoints[i + 1] - allPoints[i];
                Vector2 perDir = Quaternion.Euler(0, 0, -90) * dir.normalized;
                lowerPoints[i] = allPoints[i] + perDir * heightBuildingLines * 0.5f;
            }
        }
        mBuildingBottomLineRenderer.setLineRendererWidth(heightBuildingLines);
        mBuildingBottomLineRenderer.drawBorder(lowerPoints);
    }

    /// <summary>
    /// The side is a coin flip on Random.value: above 0.5 uses the top-side curve, otherwise the
    /// bottom-side one. That side gets an obstacle only if mPosObstracle allows it or is BOTH; NONE
    /// places nothing, and only the swap, reversal and redraw below happen. Road objects are placed
    /// only inside that same check and only when a car controller exists, and they go on the side
    /// the car reports, whatever side the obstacle took.
    /// </summary>
    public Vector2[] drawBezierCurveFromGivenPoints(PathStateInfo.OBSTRACLE_POSITION mPosObstracle, bool bringEndToFront, bool swapCollider, CarSpawnController mCarSpawnController, bool doRenderObstracle, bool doRenderBoost, bool doRenderCoin, bool doRenderDustbin)
    {
        int[] arrRenderPath;
        if (UnityEngine.Random.value > 0.5f)
        {
            // The enum names the collider script, not the final side: with swapCollider the
            // top-side curve comes from the bottom script, so BOTTOM is the value that allows it.
            if ((swapCollider ? mPosObstracle == PathStateInfo.OBSTRACLE_POSITION.BOTTOM : mPosObstracle == PathStateInfo.OBSTRACLE_POSITION.TOP) || mPosObstracle == PathStateInfo.OBSTRACLE_POSITION.BOTH)
            {
                Vector2[] curvePointsTop = getCurveTopPoints(swapCollider);
                // isTopLine is true exactly when the points come from mTopColliderCreatorScript;
                // it picks the perpendicular direction for the strip and the obstacle.
                bool isTopLine = getIfTopCurveForTopPoints(swapCollider);
                if (doRenderObstracle)
                {
                    // The strip is drawn first because the obstacle is centred between the start
                    // and end indices it returns.
                    arrRenderPath = renderObstracleBackground(curvePointsTop, isTopLine);
                    renderObstracle(curvePointsTop, arrRenderPath[0], arrRenderPath[1], isTopLine);
                }
                if (mCarSpawnController.getCarController() != null)
                {
                    if (mCarSpawnController.getCarController().getIsCarAtTop())
                    {
                        if (doRenderBoost)
                        {
                            // Passing a curve length as arrInfoPath centres the run at index
                            // length / 2, e.g. 21 points give (21 - 1) / 2 = 10, and bounds the
                            // walk toward the curve's end.
                            PositionInfo[] mPointsOnCurveTop = getPointsOnCurveBeforeObstracle(getCurveTopPoints(swapCollider), new int[] { curvePointsTop.Length - 1, curvePointsTop.Length - 1 }, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts), distanceBetweenRoadObjects, getIfTopCurveForTopPoints(swapCollider));
                            renderBoostOnPath(mPointsOnCurveTop);
                        }
                        if (doRenderCoin)
                        {
                            PositionInfo[] mPointsOnCurveTop = getPointsOnCurveBeforeObstracle(getCurveTopPoints(swapCollider), new int[] { curvePointsTop.Length - 1, curvePointsTop.Length - 1 }, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts), distanceBetweenRoadObjects, getIfTopCurveForTopPoints(swapCollider));
                            renderRoadObjectsOnPath(mPointsOnCurveTop);
                        }
                        if (doRenderDustbin)
                        {
                            // A count of 1 is odd and 1 / 2 is 0, so only the single centre
                            // position is returned.
                            PositionInfo[] mPointsOnCurveTop = getPointsOnCurveBeforeObstracle(getCurveTopPoints(swapCollider), new int[] { curvePointsTop.Length - 1, curvePointsTop.Length - 1 }, 1, distanceBetweenRoadObjects, getIfTopCurveForTopPoints(swapCollider));
                            renderDustBinOnPath(mPointsOnCurveTop);
                        }
                    }
                    else
                    {
                        if (doRenderBoost)
                        {
                            // Here the full bottom-side length is passed, so with 21 points the
                            // centre is 21 / 2 = 10.
                            PositionInfo[] mPointsOnCurveBottom = getPointsOnCurveBeforeObstracle(getCurveBottomPoints(swapCollider), new int[] { getCurveBottomPoints(swapCollider).Length, getCurveBottomPoints(swapCollider).Length }, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts), distanceBetweenRoadObjects, getIfBottomCurveForBottomPoints(swapCollider));
                            renderBoostOnPath(mPointsOnCurveBottom);
                        }
                        if (doRenderCoin)
                        {
                            PositionInfo[] mPointsOnCurveBottom = getPointsOnCurveBeforeObstracle(getCurveBottomPoints(swapCollider), new int[] { getCurveBottomPoints(swapCollider).Length, getCurveBottomPoints(swapCollider).Length }, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts), distanceBetweenRoadObjects, getIfBottomCurveForBottomPoints(swapCollider));
                            renderRoadObjectsOnPath(mPointsOnCurveBottom);
                        }
                        if (doRenderDustbin)
                        {
                            PositionInfo[] mPointsOnCurveBottom = getPointsOnCurveBeforeObstracle(getCurveBottomPoints(swapCollider), new int[] { getCurveBottomPoints(swapCollider).Length, getCurveBottomPoints(swapCollider).Length }, 1, distanceBetweenRoadObjects, getIfBottomCurveForBottomPoints(swapCollider));
                            renderDustBinOnPath(mPointsOnCurveBottom);
                        }
                    }
                }
            }
        }
        else
        {
            if ((swapCollider ? mPosObstracle == PathStateInfo.OBSTRACLE_POSITION.TOP : mPosObstracle == PathStateInfo.OBSTRACLE_POSITION.BOTTOM) || mPosObstracle == PathStateInfo.OBSTRACLE_POSITION.BOTH)
            {
                Vector2[] curvePoints = getCurveBottomPoints(swapCollider);
                bool isTopLine = getIfBottomCurveForBottomPoints(swapCollider);
                if (doRenderObstracle)
                {
                    arrRenderPath = renderObstracleBackground(curvePoints, isTopLine);
                    renderObstracle(curvePoints, arrRenderPath[0], arrRenderPath[1], isTopLine);
                }
                if (mCarSpawnController.getCarController() != null)
                {
                    if (mCarSpawnController.getCarController().getIsCarAtTop())
                    {
                        if (doRenderBoost)
                        {
                            PositionInfo[] mPointsOnCurveTop = getPointsOnCurveBeforeObstracle(getCurveTopPoints(swapCollider), new int[] { curvePoints.Length - 1, curvePoints.Length - 1 }, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts), distanceBetweenRoadObjects, getIfTopCurveForTopPoints(swapCollider));
                            renderBoostOnPath(mPointsOnCurveTop);
                        }
                        if (doRenderCoin)
                        {
                            PositionInfo[] mPointsOnCurveTop = getPointsOnCurveBeforeObstracle(getCurveTopPoints(swapCollider), new int[] { curvePoints.Length - 1, curvePoints.Length - 1 }, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts), distanceBetweenRoadObjects, getIfTopCurveForTopPoints(swapCollider));
                            renderRoadObjectsOnPath(mPointsOnCurveTop);
                        }
                        if (doRenderDustbin)
                        {
                            PositionInfo[] mPointsOnCurveTop = getPointsOnCurveBeforeObstracle(getCurveTopPoints(swapCollider), new int[] { curvePoints.Length - 1, curvePoints.Length - 1 }, 1, distanceBetweenRoadObjects, getIfTopCurveForTopPoints(swapCollider));
                            renderDustBinOnPath(mPointsOnCurveTop);
                        }
                    }
                    else
                    {
                        if (doRenderBoost)
                        {
                            PositionInfo[] mPointsOnCurveBottom = getPointsOnCurveBeforeObstracle(getCurveBottomPoints(swapCollider), new int[] { getCurveBottomPoints(swapCollider).Length, getCurveBottomPoints(swapCollider).Length }, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts), distanceBetweenRoadObjects, getIfBottomCurveForBottomPoints(swapCollider));
                            renderBoostOnPath(mPointsOnCurveBottom);
                        }
                        if (doRenderCoin)
                        {
                            PositionInfo[] mPointsOnCurveBottom = getPointsOnCurveBeforeObstracle(getCurveBottomPoints(swapCollider), new int[] { getCurveBottomPoints(swapCollider).Length, getCurveBottomPoints(swapCollider).Length }, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts), distanceBetweenRoadObjects, getIfBottomCurveForBottomPoints(swapCollider));
                            renderRoadObjectsOnPath(mPointsOnCurveBottom);
                        }
                        if (doRenderDustbin)
                        {
                            PositionInfo[] mPointsOnCurveBottom = getPointsOnCurveBeforeObstracle(getCurveBottomPoints(swapCollider), new int[] { getCurveBottomPoints(swapCollider).Length, getCurveBottomPoints(swapCollider).Length }, 1, distanceBetweenRoadObjects, getIfBottomCurveForBottomPoints(swapCollider));
                            renderDustBinOnPath(mPointsOnCurveBottom);
                        }
                    }
                }
            }
        }

        // Swap and reversal come after placement, so objects are positioned on the curves as they
        // were before, while the returned vertices reflect the new order.
        if (swapCollider)
        {
            Vector2[] swappableVertices = mTopColliderCreatorScript.getVertex();
            mTopColliderCreatorScript.setVertex(mBottomGroundColliderCreatorScript.getVertex());
            mBottomGroundColliderCreatorScript.setVertex(swappableVertices);
        }

        // reverseArray flips the array it receives in place and returns it, and that array is set
        // back as the vertices.
        if (bringEndToFront)
        {
            mTopColliderCreatorScript.setVertex(reverseArray(mTopColliderCreatorScript.getVertex()));
        }

        if (bringEndToFront)
        {
            mBottomGroundColliderCreatorScript.setVertex(reverseArray(mBottomGroundColliderCreatorScript.getVertex()));
        }

        // Both colliders are redrawn from their possibly swapped and reversed vertices before the
        // mesh is rebuilt.
        mTopColliderCreatorScript.DrawCurve();
        mBottomGroundColliderCreatorScript.DrawCurve();

        generateMesh();

        // Returns the top script's vertices after any swap and reversal.
        return mTopColliderCreatorScript.getVertex();
    }

    /// <summary>
    /// With swapCollider the roles are exchanged: the top-side curve is read from the bottom
    /// script, and getCurveBottomPoints does the reverse.
    /// </summary>
    private Vector2[] getCurveTopPoints(bool swapCollider)
    {
        return swapCollider ? mBottomGroundColliderCreatorScript.getColliderPoints() : mTopColliderCreatorScript.getColliderPoints();
    }

    private Vector2[] getCurveBottomPoints(bool swapCollider)
    {
        return swapCollider ? mTopColliderCreatorScript.getColliderPoints() : mBottomGroundColliderCreatorScript.getColliderPoints();
    }

    /// <summary>
    /// True exactly when getCurveTopPoints reads the top script; getIfBottomCurveForBottomPoints is
    /// true exactly when getCurveBottomPoints does.
    /// </summary>
    private bool getIfTopCurveForTopPoints(bool swapCollider)
    {
        return !swapCollider;
    }

    private bool getIfBottomCurveForBottomPoints(bool swapCollider)
    {
        return swapCollider;
    }

    /// <summary>
    /// Builds the obstacle's background strip around midPoint = Length / 2 and returns the
    /// outermost path indices it reached as [start, end]. Each strip point sits off the curve, on
    /// the side away from the building line, by obstracleBackgroundHeight * 0.5 * |sin(pi/2 * (W/2
    /// - d) / (W/2))|, where d is the path distance walked; with W = 5 and H = 0.2 that is 0.1 at
    /// the middle, about 0.071 at d = 1.25 and 0 at d = 2.5. Needs at least three points, since it
    /// reads index midPoint + 1.
    /// </summary>
    private int[] renderObstracleBackground(Vector2[] pathPoints, bool isTopLine)
    {
        int[] pointsInfo = new int[2];
        int midPoint = pathPoints.Length / 2;
        // These defaults are the path's ends and stay only if a walk adds no point.
        int startPoint = 0, endPoint = (pathPoints.Length - 1);
        float leftDist = 0;
        float rightDist = 0;

        List<Vector2> arrPoints = new List<Vector2>();
        Vector2 dir = (pathPoints[midPoint + 1] - pathPoints[midPoint]).normalized;
        Vector2 perDir = Quaternion.Euler(0, 0, isTopLine ? -90 : 90) * dir;

        // The middle point gets the full half height, since the sine term there is 1.
        Vector2 p = obstracleBackgroundHeight * 0.5f * 1.0f * perDir + pathPoints[midPoint];
        arrPoints.Add(p);

        int i = 1;
        // Walks left one path segment at a time until half the width is used, or to the path's
        // first point if the path runs out first.
        while (leftDist < obstracleBackgroundWidth * 0.5f && (midPoint - i) >= 0)
        {
            if ((midPoint - i) >= 0)
            {
                float dist = Vector2.Distance(pathPoints[midPoint - i], pathPoints[midPoint - i + 1]);
                // The whole segment fits in the remaining half width, so its far path point is
                // kept and the walk continues.
                if (dist < (obstracleBackgroundWidth * 0.5f - leftDist))
                {
                    leftDist += dist;
                    Vector2 pointLeft = pathPoints[midPoint - i];
                    Vector2 dirLeft = (pathPoints[midPoint - i + 1] - pathPoints[midPoint - i]).normalized;
                    Vector2 perDirLeft = Quaternion.Euler(0, 0, isTopLine ? -90 : 90) * dirLeft;
                    Vector2 p1 = obstracleBackgroundHeight * 0.5f * Mathf.Abs(Mathf.Sin(Mathf.PI * 0.5f * (obstracleBackgroundWidth * 0.5f - leftDist) / (obstracleBackgroundWidth * 0.5f))) * perDirLeft + pointLeft;
                    // Inserting at the front keeps the list ordered from the start side to the end
                    // side.
                    arrPoints.Insert(0, p1);
                    startPoint = (midPoint - i);
                }
                else
                {
                    // The segment would overshoot, so the point goes the remaining distance in
                    // from the inner end; this makes leftDist exactly half the width, ending the
                    // loop, and its offset is 0.
                    float lerpValueLeft = (obstracleBackgroundWidth * 0.5f - leftDist) / dist;
                    leftDist += obstracleBackgroundWidth * 0.5f - leftDist;
                    Vector2 newPointLeft = Vector2.Lerp(pathPoints[midPoint - i + 1], pathPoints[midPoint - i], lerpValueLeft);
                    Vector2 dirLeft = (pathPoints[midPoint - i + 1] - pathPoints[midPoint - i]).normalized;
                    Vector2 perDirLeft = Quaternion.Euler(0, 0, isTopLine ? -90 : 90) * dirLeft;
                    Vector2 p1 = obstracleBackgroundHeight * 0.5f * Mathf.Abs(Mathf.Sin(Mathf.PI * 0.5f * (obstracleBackgroundWidth * 0.5f - leftDist) / (obstracleBackgroundWidth * 0.5f))) * perDirLeft + newPointLeft;
                    arrPoints.Insert(0, p1);
                    startPoint = (midPoint - i);
                }
            }
            i += 1;
        }
        i = 1;
        // Same walk toward the end of the path, stopping at its last point if the path is too short.
        while (rightDist < obstracleBackgroundWidth * 0.5f && (midPoint + i) < pathPoints.Length)
        {
            if ((midPoint + i) < pathPoints.Length)
            {
                float dist = Vector2.Distance(pathPoints[midPoint + i], pathPoints[midPoint + i - 1]);
                if (dist < (obstracleBackgroundWidth * 0.5f - rightDist))
                {
                    rightDist += dist;
                    Vector2 pointRight = pathPoints[midPoint + i];
                    Vector2 dirRight = (pathPoints[midPoint + i] - pathPoints[midPoint + i - 1]).normalized;
                    Vector2 perDirRight = Quaternion.Euler(0, 0, isTopLine ? -90 : 90) * dirRight;
                    Vector2 p2 = obstracleBackgroundHeight * 0.5f * Mathf.Abs(Mathf.Sin(Mathf.PI * 0.5f * (obstracleBackgroundWidth * 0.5f - rightDist) / (obstracleBackgroundWidth * 0.5f))) * perDirRight + pointRight;
                    // Appended, so end-side points follow the middle point.
                    arrPoints.Add(p2);
                    endPoint = (midPoint + i);
                }
                else
                {
                    float lerpValueRight = (obstracleBackgroundWidth * 0.5f - rightDist) / dist;
                    rightDist += obstracleBackgroundWidth * 0.5f - rightDist;
                    Vector2 newPointRight = Vector2.Lerp(pathPoints[midPoint + i - 1], pathPoints[midPoint + i], lerpValueRight);
                    Vector2 dirRight = (pathPoints[midPoint + i] - pathPoints[midPoint + i - 1]).normalized;
                    Vector2 perDirRight = Quaternion.Euler(0, 0, isTopLine ? -90 : 90) * dirRight;
                    Vector2 p2 = obstracleBackgroundHeight * 0.5f * Mathf.Abs(Mathf.Sin(Mathf.PI * 0.5f * (obstracleBackgroundWidth * 0.5f - rightDist) / (obstracleBackgroundWidth * 0.5f))) * perDirRight + newPointRight;
                    arrPoints.Add(p2);
                    endPoint = (midPoint + i);
                }
            }
            i += 1;
        }

        // Each call instantiates a new line object under mObstracleBGTransform; none are reused.
        GameObject tObstracleLineRenderer = Instantiate(mObstracleBGLineRendererPrefab, mObstracleBGTransform, false);
        MeshBorderRenderer mMBR = tObstracleLineRenderer.GetComponent<MeshBorderRenderer>();
        mMBR.setLineRendererWidth(obstracleBackgroundHeight);
        mMBR.drawBorder(arrPoints.ToArray());

        // E.g. 21 points 0.5 apart and width 5: each side takes four whole segments and ends
        // inside the fifth, giving [5, 15], whose average 10 is the middle.
        pointsInfo[0] = startPoint;
        pointsInfo[1] = endPoint;
        return pointsInfo;
    }


    /// <summary>
    /// Places one obstacle prefab, chosen by the current level index from LevelData, at
    /// points[(startIndex + endIndex) / 2]. It is turned so its up axis follows the curve's normal,
    /// using the tangent across the neighbouring points; for a tangent of (1,0) the angle is 0 when
    /// isTopLine and 180 otherwise. Nothing is placed when startIndex is negative or midPoint + 1
    /// is past the end.
    /// </summary>
    public void renderObstracle(Vector2[] points, int startIndex, int endIndex, bool isTopLine)
    {
        if (mLevelData == null)
        {
            mLevelData = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelData>();
        }
        if (startIndex >= 0)
        {
            int midPoint = (startIndex + endIndex) / 2;
            if (points.Length < 3 && midPoint == 0)
            {
                return;
            }
            if ((midPoint + 1) < points.Length)
            {
                GameObject tObstracle = Instantiate(mLevelData.obstraclePrefabsWithLevelIndex[GameManager.instance.
                    getCurrentLevelIndex()], mBGObjectTransform, false);

                Vector2 tangent = points[midPoint + 1] - points[midPoint - 1];
                Vector2 perDir = Quaternion.Euler(0, 0, isTopLine ? 90 : -90) * tangent.normalized;

                float angleFromUp = Vector2.SignedAngle(Vector2.up, perDir);
                tObstracle.transform.localPosition = points[midPoint];
                tObstracle.transform.localRotation = Quaternion.Euler(0, 0, angleFromUp);
            }
        }

    }

    /// <summary>
    /// Only the first position is used and an empty array places nothing; the prefab's scale is
    /// made uniform from its x scale.
    /// </summary>
    private void renderBoostOnPath(PositionInfo[] mPositionInfo)
    {
        if (mPositionInfo.Length == 0)
            return;
        GameObject tPrefabObj = Instantiate(mBoostPrefab, mBGObjectTransform, false);
        tPrefabObj.transform.localScale = tPrefabObj.transform.localScale.x * Vector3.one;
        tPrefabObj.transform.localPosition = mPositionInfo[0].getPosition();
        tPrefabObj.transform.localRotation = mPositionInfo[0].getRotation();
    }


    private void renderRoadObjectsOnPath(PositionInfo[] mPositionInfo)
    {
        // One prefab is picked per call and used for every position in the batch.
        int randomIdx = UnityEngine.Random.Range(0, mPrefabRoadObjects.Length);
        foreach (PositionInfo mPosInfo in mPositionInfo)
        {
            GameObject tPrefabObj = Instantiate(mPrefabRoadObjects[randomIdx], mBGObjectTransform, false);
            tPrefabObj.transform.localScale = tPrefabObj.transform.localScale.x * Vector3.one;
            tPrefabObj.transform.localPosition = mPosInfo.getPosition();
            tPrefabObj.transform.localRotation = mPosInfo.getRotation();
        }
    }

    /// <summary>
    /// Places one dustbin at every given position, with the same uniform-scale step as the other
    /// spawners.
    /// </summary>
    private void renderDustBinOnPath(PositionInfo[] mPositionInfo)
    {
        foreach (PositionInfo mPosInfo in mPositionInfo)
        {
            GameObject tPrefabObj = Instantiate(mPrefabDustbin, mBGObjectTransform, false);
            tPrefabObj.transform.localScale = tPrefabObj.transform.localScale.x * Vector3.one;
            tPrefabObj.transform.localPosition = mPosInfo.getPosition();
            tPrefabObj.transform.localRotation = mPosInfo.getRotation();
        }
    }
    /// <summary>
    /// Walks along points from points[0], placing one road object each time currDistance of path
    /// has been covered since the last one. Gaps are minimumDistance within a run and maxDistance
    /// after each run of at least one object. The loop ends when startIndex reaches points.Length -
    /// 2, so two or fewer points place nothing, and points[0] must exist.
    /// </summary>
    public void renderRoadObjectsOnPathRandomly(Vector2[] points, float minimumDistance, bool isCurveTop)
    {
        float maxDistance = 6;
        float currDistance = minimumDistance;

        int startIndex = 0;
        Vector2 currPoint = points[startIndex];
        int currRandomConsecutiveObjectCount = Mathf.Max(1, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts));
        int objectsInRun = 0;

        while (startIndex < (points.Length - 2))
        {
            if ((startIndex + 1) >= points.Length)
            {
                break;
            }
            float walkedDistance = Vector2.Distance(currPoint, points[startIndex + 1]);
            // Advances startIndex while the path walked from currPoint is shorter than
            // currDistance; walkedDistance then overshoots by the part of the current segment past
            // the target.
            for (; walkedDistance < currDistance && startIndex < (points.Length - 2); startIndex++,
                walkedDistance += Vector2.Distance(points[startIndex], points[startIndex + 1]))
            {

            }
            // Overshoot divided by the segment length gives how far back from points[startIndex +
            // 1] to go; e.g. from (0,0) with points[1] = (3,0) and currDistance 1, lerpValue is (3
            // - 1) / 3, placing the object at (1,0).
            float lerpValue = (walkedDistance - currDistance) / Vector2.Distance(points[startIndex], points[startIndex + 1]);
            Vector2 newPoint = Vector2.Lerp(points[startIndex + 1], points[startIndex], lerpValue);
            if (objectsInRun == 0)
            {
                currDistance = minimumDistance;
            }
            Vector2 tangent = points[startIndex + 1] - points[startIndex];
            Vector2 perDir = Quaternion.Euler(0, 0, isCurveTop ? 90 : -90) * tangent.normalized;
            float angleFromUp = Vector2.SignedAngle(Vector3.up, perDir);

            PositionInfo pinfo = new PositionInfo(Quaternion.Euler(0, 0, angleFromUp), newPoint);
            // Each object goes through its own call, so a new random prefab is picked for every
            // object.
            renderRoadObjectsOnPath(new PositionInfo[] { pinfo });
            currPoint = newPoint;

            objectsInRun += 1;
            if (objectsInRun >= currRandomConsecutiveObjectCount)
            {
                currRandomConsecutiveObjectCount = Mathf.Max(1, getRandomFrom(maxConsecutiveRoadObejcts, minConsecutiveRoadObejcts));
                objectsInRun = 0;
                // After a run ends, the next gap is the long one; the objectsInRun == 0 check resets
                // the gap to minimumDistance once that gap has been placed.
                currDistance = maxDistance;
            }
        }
    }

    /// <summary>
    /// Returns positions for a run of road objects centred at index arrInfoPath[0] / 2, or none
    /// when that index is 0. An odd count adds the centre point itself; then count / 2 positions
    /// are taken toward higher indices and count / 2 toward lower ones, at one spacing from the
    /// centre, two spacings, and so on. So 3 gives the centre plus one on each side, while 4 gives
    /// two on each side with a gap of twice the spacing across the centre.
    /// </summary>
    private PositionInfo[] getPointsOnCurveBeforeObstracle(Vector2[] points, int[] arrInfoPath, int consecutiveRoadObejcts, float minimumDistance, bool isCurveTop)
    {
        List<PositionInfo> tPosInfoList = new List<PositionInfo>();
        int midIndex = 0;

        if ((arrInfoPath[0] / 2) > 0)
        {
            midIndex = (arrInfoPath[0] / 2);
        }
        else
            return tPosInfoList.ToArray();

        if (consecutiveRoadObejcts % 2 != 0)
        {
            Vector2 tangent = points[midIndex + 1] - points[midIndex];
            Vector2 perDir = Quaternion.Euler(0, 0, isCurveTop ? 90 : -90) * tangent.normalized;
            float angleFromUp = Vector2.SignedAngle(Vector3.up, perDir);
            PositionInfo pinfo = new PositionInfo(Quaternion.Euler(0, 0, angleFromUp), points[midIndex]);
            tPosInfoList.Add(pinfo);
        }

        // This walk goes toward higher indices and stops once leftIndex + 1 reaches
        // arrInfoPath[0].
        int leftIndex = midIndex;
        float distToTravelLeft = distanceBetweenRoadObjects;
        for (int i = 0; i < (consecutiveRoadObejcts / 2); i++)
        {
            if ((leftIndex + 1) >= points.Length)
            {
                break;
            }
            // Skips whole segments, leaving distToTravelLeft as the distance past
            // points[leftIndex]; e.g. with points 0.5 apart and spacing 1 it steps one segment,
            // then lerps by 0.5 / 0.5 onto the point two steps from the centre.
            while (distToTravelLeft > Vector2.Distance(points[leftIndex], points[leftIndex + 1]))
            {
                distToTravelLeft -= Vector2.Distance(points[leftIndex], points[leftIndex + 1]);
                leftIndex += 1;
                if ((leftIndex + 1) >= points.Length)
                    break;
            }
            if ((leftIndex + 1) >= arrInfoPath[0])
            {
                break;
            }
            float dist = Vector2.Distance(points[leftIndex], points[leftIndex + 1]);
            Vector2 pointLeft = Vector2.Lerp(points[leftIndex], points[leftIndex + 1], distToTravelLeft / dist);
            Vector2 tangent = points[leftIndex + 1] - points[leftIndex];
            Vector2 perDir = Quaternion.Euler(0, 0, isCurveTop ? 90 : -90) * tangent.normalized;
            float angleFromUp = Vector2.SignedAngle(Vector3.up, perDir);

            PositionInfo pinfo = new PositionInfo(Quaternion.Euler(0, 0, angleFromUp), pointLeft);
            tPosInfoList.Add(pinfo);

            // The distance is carried forward so the next object lands one more spacing further
            // along.
            distToTravelLeft += distanceBetweenRoadObjects;
        }

        int rightIndex = midIndex;
        float distToTravelRight = distanceBetweenRoadObjects;

        // Mirror walk toward lower indices, stopping before index 0.
        for (int i = 0; i < (consecutiveRoadObejcts / 2); i++)
        {
            if (rightIndex < 1)
            {
                break;
            }
            while (distToTravelRight > Vector2.Distance(points[rightIndex], points[rightIndex - 1]))
            {
                distToTravelRight -= Vector2.Distance(points[rightIndex], points[rightIndex - 1]);
                rightIndex -= 1;
                if (rightIndex < 1)
                    break;
            }
            if (rightIndex < 1)
            {
                break;
            }
            float dist = Vector2.Distance(points[rightIndex], points[rightIndex - 1]);
            Vector2 pointRight = Vector2.Lerp(points[rightIndex], points[rightIndex - 1], distToTravelRight / dist);
            // The tangent still points toward higher indices, so both sides are rotated the same
            // way.
            Vector2 tangent = points[rightIndex] - points[rightIndex - 1];
            Vector2 perDir = Quaternion.Euler(0, 0, isCurveTop ? 90 : -90) * tangent.normalized;
            float angleFromUp = Vector2.SignedAngle(Vector3.up, perDir);

            PositionInfo pinfo = new PositionInfo(Quaternion.Euler(0, 0, angleFromUp), pointRight);
            tPosInfoList.Add(pinfo);

            distToTravelRight += distanceBetweenRoadObjects;
        }

        return tPosInfoList.ToArray();
    }


    /// <summary>
    /// Flips arr in place and returns the same array; in an odd-length array the middle element
    /// stays put.
    /// </summary>
    public Vector2[] reverseArray(Vector2[] arr)
    {
        for (int i = 0; i < (arr.Length / 2); i++)
        {
            Vector2 temp = arr[i];
            arr[i] = arr[arr.Length - i - 1];
            arr[arr.Length - i - 1] = temp;
        }
        return arr;
    }

    /// <summary>
    /// Uniform value between min and max; max comes first in the parameters.
    /// </summary>
    private float getRandomFrom(float max, float min)
    {
        return min + (max - min) * UnityEngine.Random.value;
    }
    /// <summary>
    /// Truncates toward zero, so max is reached only when Random.value is exactly 1.
    /// </summary>
    private int getRandomFrom(int max, int min)
    {
        return (int)(min + (max - min) * UnityEngine.Random.value);
    }

}
