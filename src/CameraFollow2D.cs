using UnityEngine;

/// <summary>
/// On the main camera. Keeps the camera's x and y on the target; z stays.
/// </summary>
public class CameraFollow2D : MonoBehaviour {
	public Transform target;

	void LateUpdate () {
		transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
	}
}
