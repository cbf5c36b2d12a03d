/*
 * Replays a ghost of an earlier run. When the same level is loaded again it copies
 * Motorcycle_Controller's recorded positions and z angles; otherwise it deactivates itself. Once
 * bStarted is set, it steps through one sample every saveDeltaTime seconds and interpolates
 * position and angle between neighbouring samples.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShadowMotorcycle : MonoBehaviour {
	int listIndex;
	
	public Transform trBody;
	Vector3 bodyOffset;
	List<Vector3> listMotorPos = new List<Vector3>();
	List<float> listMotorAngZ = new List<float>();
	float lastIndexUpdateTime;
	static int lastPlayedLevel = -1;

	void Awake () {
		// Keeps this object's placement relative to trBody, so recorded body positions map onto
		// this transform.
		bodyOffset = transform.position - trBody.transform.position;
		
		// lastPlayedLevel is static and survives scene loads; on the first visit it is -1 or a
		// different level, so the ghost is disabled.
		if(Motorcycle_Controller.listShadowPos.Count > 0 && lastPlayedLevel == Application.loadedLevel) {
			for(int i=0; i<Motorcycle_Controller.listShadowPos.Count; i++) {	
				listMotorPos.Add (Motorcycle_Controller.listShadowPos[i]);
				listMotorAngZ.Add (Motorcycle_Controller.listShadowAngZ[i]);
			}
			transform.position = listMotorPos[0] + bodyOffset;
			lastPlayedLevel = Application.loadedLevel;
		} else {
			lastPlayedLevel = Application.loadedLevel;
			gameObject.SetActive(false);
		}
		listIndex = 0;
		lastIndexUpdateTime = Time.time;
	}

	void Start () {
		
	}
	
	void Update () {
		if(Motorcycle_Controller.bStarted == false)
			return;

		// Stops once the last sample is reached, leaving the ghost where it is.
		if(listIndex >= listMotorPos.Count-1)
			return;

		// Elapsed time is clamped to 0–1 s and then divided; with saveDeltaTime 0.1, 0.05 s gives
		// t = 0.5.
		float t = Mathf.Clamp01(Time.time - lastIndexUpdateTime)/Motorcycle_Controller.saveDeltaTime;
		if (t > 0.99f) {
			++listIndex;
			lastIndexUpdateTime = Time.time;
			t = 0f;
		}
		if(listIndex+1 < listMotorPos.Count) {		
			Vector3 offset = listMotorPos[listIndex+1] - listMotorPos[listIndex];
			// Depth is not interpolated; z stays at the current sample's value.
			offset.z = 0f; 
			Vector3 newPos = listMotorPos[listIndex] + t*offset;
			transform.position = newPos + bodyOffset;
			
			Vector3 newAng = transform.eulerAngles;
			newAng.z = Mathf.LerpAngle(listMotorAngZ[listIndex], listMotorAngZ[listIndex+1], t);
			transform.eulerAngles = newAng;
		}
	}
}
