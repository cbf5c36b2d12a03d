/*
 * Plays the main-menu intro once some other script raises the static startAnim flag. Update sees
 * the flag, hides the fade and title, and starts two LeanTween sequences. Seven sprites burst out
 * to their first targets and then drift to a second set once sprite1 arrives. Meanwhile the menu
 * background slides into place, and a coroutine later slides the buttons in one by one. Clearing
 * the flag in the same frame keeps the sequence from restarting every frame.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class BreakDownSprite : MonoBehaviour {

	/// <summary>
	/// Each spriteN pairs with targetN for the quick first move and with targetNN for the slow
	/// second drift.
	/// </summary>
	public GameObject sprite1;
	public GameObject sprite2;
	public GameObject sprite3;
	public GameObject sprite4;
	public GameObject sprite5;
	public GameObject sprite6;
	public GameObject sprite7;

	public GameObject target1;
	public GameObject target2;
	public GameObject target3;
	public GameObject target4;
	public GameObject target5;
	public GameObject target6;
	public GameObject target7;

	public GameObject target11;
	public GameObject target22;
	public GameObject target33;
	public GameObject target44;
	public GameObject target55;
	public GameObject target66;
	public GameObject target77;
	public GameObject mainMenuBG;
	public GameObject mainMenuBGtarget;
	public GameObject mainMenuBGtarget2;
	public GameObject bgFade;
	public GameObject title;

	public GameObject[] buttons;
	public float buttonMoveDis;

	/// <summary>
	/// Static so any script can start the intro; Update clears it after one run.
	/// </summary>
	public static bool startAnim = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(startAnim)
		{
			bgFade.SetActive(false);
			title.SetActive(false);
	
			MoveSpriteFirstStep();
			MainMenuPositionSetup();
			startAnim = false;
		}
	}

	void MainMenuPositionSetup()
	{
		LeanTween.moveX(mainMenuBG,mainMenuBGtarget.transform.position.x,0.5f);
		LeanTween.moveY(mainMenuBG,mainMenuBGtarget.transform.position.y,0.5f);	
		StartCoroutine(ButtonPositionSetup());
	}

	IEnumerator ButtonPositionSetup()
	{
		// The 0.5 s wait matches the background's 0.5 s move, so the 20 s drift toward the second
		// target starts only after it has arrived.
		yield return new WaitForSeconds(0.5f);
		LeanTween.moveX(mainMenuBG,mainMenuBGtarget2.transform.position.x,20f);
		LeanTween.moveY(mainMenuBG,mainMenuBGtarget2.transform.position.y,20f);	

		// Screen.width * orthographicSize / Screen.height is half the visible width in world
		// units. For example, 1920x1080 at size 5 gives 8.889, and with buttonMoveDis 2 the
		// destination becomes 12.889.
		float buttonMoveDestination = Screen.width *Camera.main.orthographicSize/ Screen.height + 6f - buttonMoveDis;

		for(int i = 0;i < buttons.Length ;i++)
		{
			// Buttons are staggered 0.49 units and 0.2 s apart: with a destination of 12.889,
			// button 2 goes to 11.909 after a 0.4 s delay.
			LeanTween.moveX(buttons[i],buttonMoveDestination - i*0.49f ,0.25f).setDelay(i*0.2f);
		}	
	}
	
	void MoveSpriteFirstStep()
	{
		// Only sprite1's horizontal move carries the completion callback, so all seven sprites
		// begin the second step together when that 0.5 s tween ends.
		LeanTween.moveX(sprite1,target1.transform.position.x ,0.5f).setOnComplete(MoveSpriteSecondStep);
		LeanTween.moveY(sprite1,target1.transform.position.y ,0.6f);
		// The 25 s rotation outlasts the first step and runs on into the slow drift; the sign sets
		// each sprite's turning direction.
		LeanTween.rotateZ(sprite1,-90,25f);
		LeanTween.scale(sprite1,new Vector2(1.5f,1.5f),0.15f);
		
		
		LeanTween.moveX(sprite2,target2.transform.position.x ,0.5f);
		LeanTween.moveY(sprite2,target2.transform.position.y ,0.5f);
		LeanTween.rotateZ(sprite2,90,25f);
		LeanTween.scale(sprite2,new Vector2(1.5f,1.5f),0.15f);
		
		
		LeanTween.moveX(sprite3,target3.transform.position.x ,0.5f);
		LeanTween.moveY(sprite3,target3.transform.position.y ,0.5f);
		LeanTween.rotateZ(sprite3,90,25f);
		LeanTween.scale(sprite3,new Vector2(1.5f,1.5f),0.15f);
		
		
		LeanTween.moveX(sprite4,target4.transform.position.x ,0.5f);
		LeanTween.moveY(sprite4,target4.transform.position.y ,0.5f);
		LeanTween.rotateZ(sprite4,-90,25f);	
		LeanTween.scale(sprite4,new Vector2(1.5f,1.5f),0.15f);
		
		
		LeanTween.moveX(sprite5,target5.transform.position.x ,0.5f);
		LeanTween.moveY(sprite5,target5.transform.position.y ,0.5f);
		LeanTween.rotateZ(sprite5,90,25f);
		LeanTween.scale(sprite5,new Vector2(1.5f,1.5f),0.15f);
		
		
		
		LeanTween.moveX(sprite6,target6.transform.position.x ,0.5f);
		LeanTween.moveY(sprite6,target6.transform.position.y ,0.5f);
		LeanTween.rotateZ(sprite6,-90,25f);
		LeanTween.scale(sprite6,new Vector2(1.5f,1.5f),0.15f);
		
		
		LeanTween.moveX(sprite7,target7.transform.position.x ,0.5f);
		LeanTween.moveY(sprite7,target7.transform.position.y ,0.5f);
		LeanTween.rotateZ(sprite7,-90,25f);	
		LeanTween.scale(sprite7,new Vector2(1.5f,1.5f),0.15f);		
		
	}
	
	void MoveSpriteSecondStep()
	{
		// The 20.5 s durations make this step a slow drift rather than a jump.
		LeanTween.moveX(sprite1,target11.transform.position.x ,20.5f);
		LeanTween.moveY(sprite1,target11.transform.position.y ,20.5f);
		
		
		LeanTween.moveX(sprite2,target22.transform.position.x ,20.5f);
		LeanTween.moveY(sprite2,target22.transform.position.y ,20.5f);
		
		
		LeanTween.moveX(sprite3,target33.transform.position.x ,20.5f);
		LeanTween.moveY(sprite3,target33.transform.position.y ,20.5f);
		
		
		LeanTween.moveX(sprite4,target44.transform.position.x ,20.5f);
		LeanTween.moveY(sprite4,target44.transform.position.y ,20.5f);	
		
		
		LeanTween.moveX(sprite5,target55.transform.position.x ,20.5f);
		LeanTween.moveY(sprite5,target55.transform.position.y ,20.5f);
		
		
		LeanTween.moveX(sprite6,target66.transform.position.x ,20.5f);
		LeanTween.moveY(sprite6,target66.transform.position.y ,20.5f);
		
		
		LeanTween.moveX(sprite7,target77.transform.position.x ,20.5f);
		LeanTween.moveY(sprite7,target77.transform.position.y ,20.5f);	
		
	}


	void ShowMoreApps()
	{
		Chartboost.showMoreApps(null);
	}

}
