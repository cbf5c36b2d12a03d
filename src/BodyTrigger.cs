using UnityEngine;

/// <summary>
/// On the bike's "body trigger". The run is finished once it enters the trigger tagged "Finish".
/// </summary>
public class BodyTrigger : MonoBehaviour {
	public static bool finish;

	void Awake () {
		finish = false;
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Finish")
			finish = true;
	}
}
