/*
 * Turns the object around z at rotationSpeed degrees per second once StartSimpleRotation or the
 * StartMoveWithLoop message is received, and stops when z reaches endAngle.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour {
	bool rotate;
	public float rotationSpeed;
	public float endAngle;

	void Start() {
		rotate = false;
	}
	void Update () {
		if (rotate) {
			transform.eulerAngles = new Vector3 
				(
					transform.eulerAngles.x, 
					transform.eulerAngles.y, 
					transform.eulerAngles.z+rotationSpeed*Time.deltaTime
					);
		}
		// eulerAngles.z reads back as 0–360, so an endAngle outside that range never stops it.
		if (transform.eulerAngles.z >= endAngle) {
			rotate = false;
		}
	}

	void StartSimpleRotation() {
		rotate = true;
	}

	void StartMoveWithLoop () {
		StartSimpleRotation();
	}
}
