/*
 * Scatters random obstacle prefabs in Awake from the x of the Player-tagged object to the x of the
 * Finish-tagged object, then moves some clones to per-type heights by matching their clone names.
 */
using UnityEngine;

public class RandomObs : MonoBehaviour {

	float startPoint;
	float endPoint;
	
	public float groundPosY;
	public float hillPosY;
	
	public float obsOffset;
	
	public float tentObsPosY;
	public float fenceObsPosY;
	float hayObjPosY;
	
	public GameObject[] obsCollection;
	
	void Awake()
	{
		// All four heights move with groundPosY: at groundPosY -6.2 they are -3.2, -10, -7.7 and
		// -7. Inspector values for the hill, tent and fence heights are overwritten.
		hillPosY = -3.2f + (groundPosY + 6.2f);
		tentObsPosY = -10f + (groundPosY + 6.2f);
		fenceObsPosY = -7.7f + (groundPosY + 6.2f);
		hayObjPosY = -7f + (groundPosY + 6.2f);
		
		startPoint = GameObject.FindGameObjectWithTag("Player").transform.position.x;
		endPoint = GameObject.FindGameObjectWithTag("Finish").transform.position.x;
		
		// One clone is placed every obsOffset units at z 10: start 0, end 25 and offset 10 give x
		// 0, 10 and 20. obsOffset must be positive or the loop never ends.
		for (float x = startPoint; x < endPoint; x += obsOffset){
			GameObject newObj = GameObject.Instantiate(
				obsCollection[Random.Range (0, obsCollection.Length)], 
				new Vector3(x, groundPosY, 10), 
				Quaternion.identity) as GameObject;
			if (newObj.name == "SmallTreeObs(Clone)") {
				newObj.transform.position = new Vector3(newObj.transform.position.x, hillPosY, newObj.transform.position.z);
				newObj.transform.parent = GameObject.Find("HillBehindGrassLand").transform;
			}
			if (newObj.name == "TriangleBush(Clone)" || newObj.name == "RandomBush(Clone)") {
				newObj.transform.position = new Vector3(newObj.transform.position.x, 
					newObj.transform.position.y - 1.5f, 
					newObj.transform.position.z);
			}
			if (newObj.name == "TentBrownObs(Clone)" || newObj.name == "TentSkyBlueObs(Clone)") {
				newObj.transform.position = new Vector3(newObj.transform.position.x, tentObsPosY, newObj.transform.position.z);
			}
			
			if (newObj.name == "FenceObs(Clone)") {
				newObj.transform.position = new Vector3(newObj.transform.position.x, fenceObsPosY, newObj.transform.position.z);
			}
			
			if (newObj.name == "HayObj(Clone)") {
				newObj.transform.position = new Vector3(newObj.transform.position.x, hayObjPosY, newObj.transform.position.z);
			}
				
				
				
		}
		
		
	}
}
