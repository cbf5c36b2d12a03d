/*
 * Handles the main-menu buttons: play, an options panel with sound on/off icons, the leaderboard
 * and Chartboost's more-games page. Picking a sound icon sets the sound state through the
 * MenuHandler found at Start. It then closes the panel and restores the menu to its resting
 * layout.
 */
using UnityEngine;
using ChartboostSDK;

public class ButtonSelection : MonoBehaviour {

	public GameObject darkBG;
	public GameObject subMenuBG;
	public GameObject soundOn;
	public GameObject soundOff;
	public GameObject buttons;
	public GameObject optionText;
	MenuHandler menu;
	// Use this for initialization
	void Start () 
	{
		menu = FindObjectOfType(typeof(MenuHandler)) as MenuHandler;
	}
	
	void Play()
	{
		// A missing key reads as 0, so until the tutorial is marked complete, Play loads the last
		// scene in the build instead of scene 1.
		bool isCompleted = PlayerPrefs.GetInt("TutorialCompleted") == 1;
		if(isCompleted)
			Application.LoadLevel(1);
		else
			Application.LoadLevel(Application.levelCount -1);
	}
	
	void Option()
	{
		darkBG.SetActive(true);
		subMenuBG.SetActive(true);
		buttons.SetActive(false);
		LeanTween.scaleX(subMenuBG,1f,0.35f);
		optionText.SetActive(true);
		soundOn.SetActive(true);
		LeanTween.scale(soundOn,new Vector3(1f,1f,1f),0.2f);
		soundOff.SetActive(true);	
		LeanTween.scale(soundOff,new Vector3(1f,1f,1f),0.2f);
	}
	
	void LeaderBoard()
	{
		GooglePlayHelper.OnShowLeaderBoard();
	}
	
	void MoreGames()
	{
		Chartboost.showMoreApps(CBLocation.Default);
	}
	
	void SoundOn()
	{
		// Toggling only when the state differs keeps a repeated choice from flipping it back.
		if(MenuHandler.soundEnabled == false)
			menu.SoundToggled();
		
		RestoreObsSettings();
	}
	
	void SoundOff()
	{
		if(MenuHandler.soundEnabled == true)
			menu.SoundToggled();
		
		RestoreObsSettings();
	}
	
	void RestoreObsSettings()
	{
		darkBG.SetActive(false);
		// Resetting to the shrunken scales lets the next Option call tween them back to 1.
		subMenuBG.transform.localScale = new Vector3(0.1f,1f,1f);
		subMenuBG.SetActive(false);
		buttons.SetActive(true);
		soundOn.transform.localScale = new Vector3(2f,2f,2f);
		soundOn.SetActive(false);
		soundOff.transform.localScale = new Vector3(2f,2f,2f);
		soundOff.SetActive(false);
		optionText.SetActive(false);
	}
	
	
}
