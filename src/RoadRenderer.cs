/*
 * Start hides each cube in CubeGrouper.listAllCubes and draws a LineRenderer through the left edge
 * of every cube. It adds one last vertex at the final cube's right edge, so the line has one more
 * vertex than there are cubes.
 */
using UnityEngine;

public class RoadRenderer : MonoBehaviour {
	
	CubeGrouper cubeGrouperScript;
	
	// Use this for initialization
	void Start () {
		cubeGrouperScript = GetComponent<CubeGrouper>();
		
		LineRenderer myLine = GetComponent<LineRenderer>();
		myLine.SetVertexCount (cubeGrouperScript.listAllCubes.Count + 1);
		for (int i=0; i<cubeGrouperScript.listAllCubes.Count; i++) {
			//각 큐브의 왼쪽 라인 가까이로
			cubeGrouperScript.listAllCubes[i].renderer.enabled = false;
			// Half width is the collider's x size times the local x scale: a size of 1 with a
			// scale of 4 gives 2.
			float cubeWidthHalf = cubeGrouperScript.listAllCubes[i].GetComponent<BoxCollider>().size.x/2 * 
				cubeGrouperScript.listAllCubes[i].transform.localScale.x;
			Vector3 margin = -cubeWidthHalf*(cubeGrouperScript.listAllCubes[i].transform.right.normalized);
			myLine.SetPosition(i, cubeGrouperScript.listAllCubes[i].transform.position + margin);
			if (i == cubeGrouperScript.listAllCubes.Count-1) {
				//마지막은 한번더 offset이동
				margin = cubeWidthHalf*cubeGrouperScript.listAllCubes[i].transform.right.normalized;
				myLine.SetPosition(i+1, cubeGrouperScript.listAllCubes[i].transform.position + margin);
			}
		}
	}
	

	// Update is called once per frame
	void Update () {
	}
}
