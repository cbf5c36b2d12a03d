/*
 * Loads scene 1, the scene InGameMenu's BackToLevelMap also loads, when LevelSelectionMenu is
 * invoked.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {


	void LevelSelectionMenu() {
		Application.LoadLevel(1);
	}
	

}
