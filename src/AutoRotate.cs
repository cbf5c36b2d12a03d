using UnityEngine;

public class AutoRotate : MonoBehaviour {

	private float speed = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 v = transform.localEulerAngles;
		// At speed 1, z falls 180 degrees per second, one full turn every 2 seconds.
		v.z -= Time.deltaTime * speed * 180;
		transform.localEulerAngles = v;
	}
}
