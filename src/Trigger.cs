/*
 * On the first trigger entry, sends StartMoveWithLoop to the target; every entry logs the
 * collider's name.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {
	public GameObject targetGameObjectForMessage;
	bool triggerOn;

	void Start () {
		triggerOn = false;
	
	}

	void Update () {
	
	}

	void OnTriggerEnter(Collider collide) {
		Debug.Log(collide.name);
		if (!triggerOn) {
			targetGameObjectForMessage.SendMessage("StartMoveWithLoop");
			triggerOn = true;
		}
	}
}
