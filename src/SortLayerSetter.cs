/*
 * Puts this object's particle renderer at sorting order 15 on start.
 */
using UnityEngine;

public class SortLayerSetter : MonoBehaviour {

	void Start () {
		particleSystem.renderer.sortingOrder = 15;
	}
	void Update () {
	
	}
}
