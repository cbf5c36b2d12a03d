using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the bike tagged "Player". Right arrow drives forward and starts the run, Left arrow backs,
/// while the controls are on and the finish is not reached. The body's position and z angle are
/// recorded every saveDeltaTime for the ghost of the next run.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour {
	public static int score;
	public static bool bStarted;
	public static List<Vector3> listShadowPos = new List<Vector3>();
	public static List<float> listShadowAngZ = new List<float>();
	public static float saveDeltaTime = 0.1f;

	public GameObject body;
	public tk2dSprite spriteSitting;
	public GameCharacter passenger;
	public float speed = 5f;

	bool controlsOn;
	float nextSaveTime;

	void Start () {
		score = 0;
		bStarted = false;
		listShadowPos.Clear();
		listShadowAngZ.Clear();
		LevelInstruction.ShowInstruction(passenger);
	}

	public void GameControlGui(bool on) {
		controlsOn = on;
	}

	void Update () {
		if (controlsOn && !BodyTrigger.finish) {
			if (Input.GetKey(KeyCode.RightArrow)) {
				if (!bStarted)
					nextSaveTime = Time.time;
				bStarted = true;
				transform.position += Vector3.right * speed * Time.deltaTime;
			}
			if (Input.GetKey(KeyCode.LeftArrow))
				transform.position -= Vector3.right * speed * Time.deltaTime;
		}

		if (bStarted && !BodyTrigger.finish && Time.time >= nextSaveTime) {
			listShadowPos.Add(body.transform.position);
			listShadowAngZ.Add(body.transform.eulerAngles.z);
			nextSaveTime += saveDeltaTime;
		}
	}
}
