/*
 * Destroys its own GameObject once the RoadController on the MainCamera-tagged object reports more
 * than recycleAfterNThMesh meshes rendered beyond the index given through setMeshIndex.
 */
using UnityEngine;

public class MeshRecycler : MonoBehaviour {
    private RoadController mRoadController;
    private int meshIndex = 0;
    public int recycleAfterNThMesh = 4;


    // Use this for initialization
    void Start () {
        mRoadController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RoadController>();
    }
	
	// Update is called once per frame
	void Update () {
        if(mRoadController == null)
        {
            return;
        }
        
        // With meshIndex 3 and the default of 4, destruction happens when getmeshRenderCount
        // reaches 8, since 8 - 3 = 5 > 4.
        if(mRoadController.getmeshRenderCount()- meshIndex > recycleAfterNThMesh)
        {
            recycleMesh();
        }
        	
	}

    public void recycleMesh()
    {
        Destroy(gameObject);
        Debug.Log("Mesh recycled");
    }


    public void setMeshIndex(int index)
    {
        meshIndex = index;
    }
}
