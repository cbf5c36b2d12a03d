using UnityEngine;

public class MobileBackHandler : MonoBehaviour {
	public int levelIndexToBack;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is the mobile back key. It loads the scene with build index levelIndexToBack.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(levelIndexToBack);
		}
	}
}
