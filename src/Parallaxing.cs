using UnityEngine;

public class Parallaxing : MonoBehaviour {
	public float moveSpeed;
	GameObject cam;

	void Start () {
		cam = Camera.main.gameObject;
	}
	
	void Update () {
		// Follows the camera's x scaled by moveSpeed: 0 keeps the layer still, 1 moves it with the
		// camera.
		transform.position = new Vector3 (cam.transform.position.x * moveSpeed, transform.position.y, transform.position.z);
	}
}
