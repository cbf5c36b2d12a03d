/*
 * Level-select button that starts with its off sprite and, once MarkOpen runs, shows its on sprite
 * and sends PlayLevelOne to the _ScriptManager object when clicked.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public tk2dSlicedSprite spriteOn;
	public tk2dSlicedSprite spriteOff;
	public tk2dUIItem messageSend;
	
	private GameObject targetObject;
	private bool isOpen = false;
	
	void Awake () {
		spriteOn.gameObject.SetActive(isOpen);
		spriteOff.gameObject.SetActive(!isOpen);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void MarkOpen(){
		isOpen = true;
		spriteOn.gameObject.SetActive(true);
		spriteOff.gameObject.SetActive(false);
		// The tk2dUIItem on this same object replaces the inspector value.
		messageSend = gameObject.GetComponent<tk2dUIItem>();
		targetObject = GameObject.Find("_ScriptManager");
		messageSend.sendMessageTarget = targetObject;
		messageSend.SendMessageOnClickMethodName = "PlayLevelOne";
	}
}
