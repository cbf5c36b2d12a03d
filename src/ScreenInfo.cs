using UnityEngine;

public class ScreenInfo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Logs the current scene name as a screen view each time the scene starts.
		GoogleAnalyticsV3.getInstance().LogScreen(Application.loadedLevelName);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
