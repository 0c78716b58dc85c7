/*
 * Supplies the road builder with segment descriptions and sets the scene's background color. Ten
 * fixed tables of PathStateInfo entries are gathered lazily into a list. getSegmentPathStateInfo
 * walks the current table one entry per call and, when it wraps back to the start, picks the next
 * table at random, so two int fields (table and position) carry state between calls.
 * resetLevelData puts both back at the first entry of the first table. The color part picks a
 * random index into backgroundColor at Start or on demand and applies that color to the background
 * camera and the game-over image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity component whose public arrays and references are filled in the Inspector. The pattern
/// tables below are instance field initializers, so each LevelData instance builds its own arrays
/// and its own list.
/// </summary>
public class LevelData : MonoBehaviour
//Array Of Background Color
//Array Of Camera Color
//Array Of Road Inside Color
//Array Of Raod Border Color
//Array of Road Middle Line Color
{
    /// <summary>
    /// Its length sets the range of the random scheme index, and getCurrentColorIndex clamps to its
    /// last slot. No other color array is indexed in this class.
    /// </summary>
    public Color[] backgroundColor;
    public Color[] buildingNearColor;
    public Color[] buildingMiddleColor;
    public Color[] buildingFarColor;
    public Color[] roadInsideColor;
    public Color[] roadBorderColor;
    public Color[] roadMiddleLineColor;
    public GameObject[] obstraclePrefabsWithLevelIndex;
    public Image gameOverBGImage;
    /// <summary>
    /// Handed out by getPrefabArray as the same array reference, so a caller's changes to its
    /// elements show here too.
    /// </summary>
    public GameObject[] mRoadSegmentsPrefab;

    //Level Pattern
    private List<PathStateInfo[]> pathStateInfoForLevelList = null;

    /// <summary>
    /// Stored unclamped and may equal backgroundColor.Length after changeSceneColorScheme, which is
    /// why every read goes through getCurrentColorIndex.
    /// </summary>
    private int currentColorIndex;
    /// <summary>
    /// Position of the next entry to return in the current table. The modulo in
    /// getSegmentPathStateInfo keeps it below that table's length.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// List index of the table being walked. It starts at 0 (LEVEL_1_DATA) and changes only when
    /// currentIndex wraps or on reset.
    /// </summary>
    private int lastPathIndex;

    /// <summary>
    /// Its backgroundColor is set together with gameOverBGImage, so both show the same scheme
    /// color.
    /// </summary>
    public Camera mBackgroundCamera;

    /// <summary>
    /// Eleven entries, each returned once and in order before another table is chosen. Like every
    /// table here, it opens with a Vector3.one, zero-rotation, false/false, BOTH entry. It is the
    /// only table that uses BOTTOM.
    /// </summary>
    PathStateInfo[] LEVEL_1_DATA =
    {
        new PathStateInfo(8, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(8, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(3, Vector3.one, Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(2, Vector3.one, Quaternion.Euler(0f, 0f, 180f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(6, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, -30.68f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTTOM),
        new PathStateInfo(9, Vector3.one, Quaternion.Euler(0f, 0f, -30.68f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(9, Vector3.one, Quaternion.Euler(0f, 0f, -30.68f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(1, Vector3.one, Quaternion.Euler(0f, 0f, 59.32f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(8, Vector3.one, Quaternion.Euler(0f, 0f, -120.68f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(2, Vector3.one, Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(3, Vector3.one, Quaternion.Euler(0f, 0f, 90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH)
    };

    /// <summary>
    /// Ten entries. The second group of five starts with the same two entries as the first. That
    /// opening pair also begins LEVEL_7_DATA through LEVEL_10_DATA.
    /// </summary>
    PathStateInfo[] LEVEL_2_DATA =
    {
        new PathStateInfo(11, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(11, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(3, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, Vector3.one, Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(4, Vector3.one, Quaternion.Euler(0f, 0f, 90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),

        new PathStateInfo(11, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(11, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(3, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, -90f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(3, new Vector3(1, -1, 1), Quaternion.Euler(0f, 0f, -90f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH)
    };


    /// <summary>
    /// Twelve entries, written as two groups of six.
    /// </summary>
    PathStateInfo[] LEVEL_3_DATA =
    {
        new PathStateInfo(8, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(2, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(0, Vector3.one, Quaternion.Euler(0f, 0f, -120.68f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(0, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, -120.68f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(7, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 59.32f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(3, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, 59.32f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),

        new PathStateInfo(11, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -30.68f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(11, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, -30.68f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(4, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, -120.68f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, -30.68f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(2, Vector3.one, Quaternion.Euler(0f, 0f, -90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(6, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE)
    };


    /// <summary>
    /// Ten entries.
    /// </summary>
    PathStateInfo[] LEVEL_4_DATA =
    {
        new PathStateInfo(8, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(7, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(12, new Vector3(1, -1, 1), Quaternion.Euler(0f, 0f, 90f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(12, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(3, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(8, Vector3.one, Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(6, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE)
    };


    /// <summary>
    /// Eleven entries. Its first three entries match the first three of LEVEL_4_DATA.
    /// </summary>
    PathStateInfo[] LEVEL_5_DATA =
    {
        new PathStateInfo(8, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(7, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(12, new Vector3(1, -1, 1), Quaternion.Euler(0f, 0f, 90f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(12, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(5, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(12, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(6, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(3, new Vector3(1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(6, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE)
    };

    /// <summary>
    /// Thirteen entries, the longest table, and the only one that uses the TOP obstacle position
    /// (twice).
    /// </summary>
    PathStateInfo[] LEVEL_6_DATA =
    {
        new PathStateInfo(8, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(8, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(3, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(5, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.TOP),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(10, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(12, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(4, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(1, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(0, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(5, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.TOP),
        new PathStateInfo(3, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH)
    };

    /// <summary>
    /// Four entries, so after four calls getSegmentPathStateInfo moves on to a random table.
    /// </summary>
    PathStateInfo[] LEVEL_7_DATA =
    {
        new PathStateInfo(11, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(11, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(4, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(3, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH)
    };

    /// <summary>
    /// Four entries. It shares the opening pair with LEVEL_7_DATA, but its last two use different
    /// scale, rotation and flags.
    /// </summary>
    PathStateInfo[] LEVEL_8_DATA =
    {
        new PathStateInfo(11, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(11, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(4, new Vector3(1, -1, 1), Quaternion.Euler(0f, 0f, 90f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(3, new Vector3(1, -1, 1), Quaternion.Euler(0f, 0f, -90f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH)
    };

    /// <summary>
    /// Seven entries.
    /// </summary>
    PathStateInfo[] LEVEL_9_DATA =
    {
        new PathStateInfo(11, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(11, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(6, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(12, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, -90f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(4, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(1, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(1, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, -90f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.NONE)
    };

    /// <summary>
    /// Seven entries, with the same first-argument sequence as LEVEL_9_DATA (11, 11, 6, 12, 4, 1,
    /// 1) but different scale, rotation and flag values.
    /// </summary>
    PathStateInfo[] LEVEL_10_DATA =
    {
        new PathStateInfo(11, Vector3.one, Quaternion.Euler(0f, 0f, 0f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(11, new Vector3(-1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(6, new Vector3(1, -1, 1), Quaternion.Euler(0f, 0f, 0f), true, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(12, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(4, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.BOTH),
        new PathStateInfo(1, new Vector3(-1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, true,
            PathStateInfo.OBSTRACLE_POSITION.NONE),
        new PathStateInfo(1, new Vector3(1, 1, 1), Quaternion.Euler(0f, 0f, -90f), false, false,
            PathStateInfo.OBSTRACLE_POSITION.NONE)
    };


    //Get road segment path from here
    public PathStateInfo getSegmentPathStateInfo()
    {
        // The entry is read before advancing, so the first call after a reset returns
        // LEVEL_1_DATA[0]. This lookup also builds the table list on first use, which the
        // Random.Range below relies on.
        PathStateInfo pathStateInfo = getPathStateArrayByIndex(lastPathIndex)[currentIndex];
        // Wraps with the current table's length. For example, in LEVEL_7_DATA (four entries) with
        // currentIndex 3, entry 3 is returned and currentIndex becomes 4 % 4 = 0.
        currentIndex = (currentIndex + 1) % getPathStateArrayByIndex(lastPathIndex).Length;

        if (currentIndex == 0)
        {
            // Integer Random.Range excludes the upper bound, so with ten tables this yields 0 to
            // 9, and the same table can be picked again. The new table is read from its first
            // entry on the next call.
            lastPathIndex = Random.Range(0, pathStateInfoForLevelList.Count);
        }

        return pathStateInfo;
    }

    //Return pattern array based on the input
    private PathStateInfo[] getPathStateArrayByIndex(int index)
    {
        // Runs on every lookup, and getSegmentPathStateInfo makes two lookups per segment.
        Debug.Log("Path index " + index);
        // Built once, on the first lookup. The Add order fixes the mapping, so index 0 is
        // LEVEL_1_DATA and 9 is LEVEL_10_DATA. A table not added here is never reached by
        // Random.Range.
        if (pathStateInfoForLevelList == null)
        {
            pathStateInfoForLevelList = new List<PathStateInfo[]>();
            pathStateInfoForLevelList.Add(LEVEL_1_DATA);
            pathStateInfoForLevelList.Add(LEVEL_2_DATA);
            pathStateInfoForLevelList.Add(LEVEL_3_DATA);
            pathStateInfoForLevelList.Add(LEVEL_4_DATA);
            pathStateInfoForLevelList.Add(LEVEL_5_DATA);
            pathStateInfoForLevelList.Add(LEVEL_6_DATA);
            pathStateInfoForLevelList.Add(LEVEL_7_DATA);
            pathStateInfoForLevelList.Add(LEVEL_8_DATA);
            pathStateInfoForLevelList.Add(LEVEL_9_DATA);
            pathStateInfoForLevelList.Add(LEVEL_10_DATA);
        }

        // The list indexer throws on an out-of-range index. This class passes only lastPathIndex,
        // which comes from 0 or from Random.Range over Count.
        return pathStateInfoForLevelList[index];
    }


    //Reset Level Data
    public void resetLevelData()
    {
        // Restarts at the first entry of LEVEL_1_DATA. The built list and the color index are left
        // unchanged.
        currentIndex = 0;
        lastPathIndex = 0;
    }

    public GameObject[] getPrefabArray()
    {
        // Returns the Inspector array itself, not a copy.
        return mRoadSegmentsPrefab;
    }

    // Use this for initialization
    void Start()
    {
        // Picks a scheme once at startup. LevelManager.resetGame calls changeSceneColorScheme
        // again after its interval has passed.
        changeSceneColorScheme();
    }

    //Change Scene COlor Scheme
    public void changeSceneColorScheme()
    {
        // Random.value can return 1.0, so the product can equal the length. With 5 colors and 1.0
        // the stored index is 5, and the reads below clamp it to 4.
        setCurrentColorIndex((int) (Random.value * backgroundColor.Length));
        // The camera and the game-over image read the same clamped index, so they get the same
        // color.
        mBackgroundCamera.backgroundColor = backgroundColor[getCurrentColorIndex()];
        gameOverBGImage.color = backgroundColor[getCurrentColorIndex()];
    }

    public int getCurrentColorIndex()
    {
        // Keeps reads inside backgroundColor: 5 becomes 4, and negatives become 0.
        return Mathf.Clamp(currentColorIndex, 0, backgroundColor.Length - 1);
    }


    public void setCurrentColorIndex(int index)
    {
        // Any value is accepted here; clamping happens only on read.
        currentColorIndex = index;
    }
}
