/*
 * Builds an ordered chain of child box colliders from colStartObj toward colEndObj. Each step
 * moves to a nearby unchained cube facing roughly the same way. Afterwards, each cube's chain
 * index is appended to its name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeGrouper : MonoBehaviour {
	public List<BoxCollider> listAllCubes = new List<BoxCollider>();
	public BoxCollider colStartObj;
	public BoxCollider colEndObj;
	Component[] allColliders;
	
	void Awake()
	{
		allColliders = GetComponentsInChildren<BoxCollider>();
		FindAllCubes();
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void FindAllCubes()
	{
		if(null == colStartObj || null == colEndObj)
			return;
		
		BoxCollider boxStarting = colStartObj;
		BoxCollider boxEnding = colEndObj;
		listAllCubes.Add(colStartObj);
		// Caps the walk at 100 steps; if no neighbour is found, the current cube stays the same
		// and the remaining steps add nothing.
		int nSafeCount = 100;
		while(null != boxStarting && boxStarting != boxEnding && nSafeCount > 0)
        {
			nSafeCount --;
			// Reach is 1.2 times the cube's scaled width, measured in the XY plane only. Width 1
			// at scale 2 gives 2.4, so a cube offset by (2, 1), at squared distance 5, qualifies.
			float radius = boxStarting.size.x * boxStarting.transform.localScale.x * 1.2f;
			
			foreach (BoxCollider colThis in allColliders)
			{
				int indexOfFind = listAllCubes.IndexOf(colThis); 
				if(indexOfFind >= 0)
					continue;
				
				Vector3 dis = colThis.transform.position - boxStarting.transform.position;
				dis.z = 0;
				if(dis.sqrMagnitude <= radius * radius)
				{
					float dotProduct = Vector3.Dot(boxStarting.transform.right,(colThis.transform.right));
					// A positive dot product means the right axes differ by less than 90 degrees.
					if(dotProduct > 0)
					{
						listAllCubes.Add(colThis);
						boxStarting = colThis;
						break;
					}
				}	
			}
		}
		
		int chainIndex = 0;
		foreach (BoxCollider colThis in listAllCubes) 
		{
			colThis.name = colThis.name + " - " + chainIndex;
			chainIndex ++;
		}
	}
}
