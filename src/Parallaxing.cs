using UnityEngine;

public class Parallaxing : MonoBehaviour {
	public float moveSpeed;
	GameObject cam;
	float offsetX;

	void Start () {
		cam = Camera.main.gameObject;
		offsetX = transform.position.x - cam.transform.position.x * moveSpeed;
	}
	
	void Update () {
		// Follows the camera's x scaled by moveSpeed from where the layer was placed: 0 keeps the
		// layer still, 1 moves it with the camera.
		transform.position = new Vector3 (offsetX + cam.transform.position.x * moveSpeed, transform.position.y, transform.position.z);
	}
}
