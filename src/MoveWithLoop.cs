/*
 * StartMoveWithLoop tweens this object toward target's current x and/or y in ping-pong loops.
 * movementSpeed is used as the tween duration in seconds, so a larger value moves slower, and with
 * both flags set both axes run at once.
 */
using UnityEngine;

public class MoveWithLoop : MonoBehaviour {
	
	public GameObject target;
	public bool leftRightTrigger;
	public bool upDownTrigger;
	public float movementSpeed;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void StartMoveWithLoop() { 
	
		if (leftRightTrigger) {
		LeanTween.description( LeanTween.moveX( gameObject, target.transform.position.x , 
			movementSpeed)
		).setLoopType(LeanTweenType.pingPong).setLoopCount(0);
			
		}
		
		if (upDownTrigger) {
			
		LeanTween.description( LeanTween.moveY( gameObject, target.transform.position.y, movementSpeed)
		
		).setLoopType(LeanTweenType.pingPong).setLoopCount(0);
		}
	
	}
}
