/*
 * Runs the in-level HUD and its overlays. Each frame it shows the running time from ScoreManager
 * until BodyTrigger.finish is set. After that it runs one completion pass: it slides in the result
 * window, saves progress through CheckButton and hides the tutorial hints. Pausing is split in
 * two: the PauseGame setter only flips the paused flag, and Update compares that flag with
 * freezAll to freeze or unfreeze the bike once per change. Once the result window arrives,
 * StarCall reveals the stars through chained tween callbacks. The MessageBox dialogs get this
 * object and a method name, InviteFbFriends or BuyFullGame, to call back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(MenuHandler))]
[RequireComponent(typeof(AudioSource))]
public class InGameMenu : MonoBehaviour {
	public static float[] listMaxTime = new float[] { 20, 20, 20, 20, 20, 20, 18, 28, 27, 25, 25, 20, 22.5f, 24.5f, 24, 20, 22, 21, 22, 23, 30, 31, 32, 25.5f, 31 };
	public static float[] listShortestTimes = new float[] { 18.01f, 18.01f, 18.01f, 18.01f, 18.01f, 18.01f, 16.30f, 26.25f, 24.16f, 23.24f, 23.33f, 18.4f, 21.2f, 22.96f, 21.58f, 17.5f, 20.08f, 19.09f, 20.86f, 21.08f, 28.1f, 29.55f, 29.65f, 24.7f, 27.55f };
	public static int[] listTotalScores = new int[] { 3993, 3993, 3993, 3993, 3993, 3993, 3113, 3590, 6844, 5764, 6673, 4605, 3299, 7036, 5424, 6501, 9414, 5913, 6144, 7918, 6892, 7448, 8350, 4791, 8450 };
	public static int[] listMaxScores = new int[] { 3500, 3500, 3500, 3500, 3500, 3500, 3000, 3250, 6000, 5000, 6000, 4000, 2800, 6500, 5000, 6000, 8500, 5500, 6000, 7500, 6000, 7000, 8000, 5000, 8000 };
	public static int[] listAvgScores = new int[] { 3000, 3000, 3000, 3000, 3000, 3000, 2000, 2500, 5000, 4000, 5000, 3000, 2400, 5500, 4000, 5000, 7500, 5000, 5000, 6500, 5500, 6500, 7500, 4500, 7000 };

	/// <summary>
	/// Source of totalTime, totalScore and starCount, looked up once in Awake.
	/// </summary>
	private ScoreManager smScript;
	/// <summary>
	/// Public so other code can set it; the freeze itself is applied later, in Update.
	/// </summary>
	public bool paused;
	/// <summary>
	/// Records whether the freeze is in effect, so Update calls FreezAllGameObs or
	/// UnFreezAllGameObs only when paused changes, not every frame.
	/// </summary>
	private bool freezAll;
	public GameObject darkBG;
	public GameObject pauseButton;
	public GameObject resultWindow;
	public GameObject resultTarget;
	public GameObject pauseMenuWinow;
	public GameObject pauseMenuTargetPos;
	public GameObject pauseMenuTarget2Pos;
	public GameObject pauseMenuStartPos;
	/// <summary>
	/// Set after the first finished frame, so the result window and the progress saves run only
	/// once per level.
	/// </summary>
	private bool levelComplete;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh timeText;
	public tk2dTextMesh guiTimeText;
	public bool isTutorial;
	Motorcycle_Controller mController;
	MessageBox msgChallengeFriends;
	MessageBox msgBuy;

	/// <summary>
	/// GameObject.Find only returns active objects, so these names must exist and be active in
	/// every level scene at load time; Start then deactivates DarkBG, and a later Find would no
	/// longer see it.
	/// </summary>
	void Awake () {
		smScript = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
		pauseMenuTarget2Pos = GameObject.Find("Target2PauseMenuWindow");
		darkBG = GameObject.Find("DarkBG");
		guiTimeText = GameObject.Find("GUITime").GetComponent<tk2dTextMesh>();
		guiTimeText.color = Color.gray;
		mController = FindObjectOfType(typeof(Motorcycle_Controller)) as Motorcycle_Controller;

		// The tutorial is the last scene in build order; with 10 scenes, scene 9 is the tutorial.
		isTutorial = Application.loadedLevel == Application.levelCount - 1;
	}

	void Start () {
		paused = false;
		freezAll = false;
		levelComplete = false;
		darkBG.SetActive(false);
	}

	void Update () {
		if (!BodyTrigger.finish) {
			guiTimeText.text = "Time : "+System.Math.Round(smScript.totalTime, 2);
			guiTimeText.Commit();
		}

		if(BodyTrigger.finish) {
			guiTimeText.renderer.enabled = false;
		}

		// The "s" key opens the result window directly, without setting levelComplete and without
		// saving anything.
		if (Input.GetKeyDown("s"))
			ResultWindowCall();

		// FreezAllGameObs sets freezAll to true, so on the next frame this branch is skipped until
		// the game is unpaused.
		if (paused && !freezAll) {
			FreezAllGameObs();
			mController.GameControlGui(false);
		}

		// Resuming also restores the pause window's y scale before the controls come back.
		if (!paused && freezAll) {
			Debug.Log("Call UnFreez");
			UnFreezAllGameObs();
			PauseMenuWindowRescale();
			mController.GameControlGui(true);
		}
		
		// First frame after the finish: show results, stop input, hide every tutorial hint, then
		// save.
		if(BodyTrigger.finish && !levelComplete) {
			ResultWindowCall();
			levelComplete = true;
			mController.GameControlGui(false);
			foreach (TutorialHandler ts in FindObjectsOfType(typeof(TutorialHandler)) as TutorialHandler[]) {
				ts.Hide();
			}

			if (!isTutorial) {
				// Level index is the scene index minus 2; scene 5 is level 3, and it unlocks level
				// 4.
				int thisLevelIndex = Application.loadedLevel - 2;
				CheckButton.UnlockLevel(thisLevelIndex + 1);
				CheckButton.LevelStar(thisLevelIndex, smScript.starCount);
	
				// save best Time
				CheckButton.SetBestTime(thisLevelIndex, smScript.totalTime);	
			} else
				PlayerPrefs.SetInt("TutorialCompleted", 1);
			// Incremented on every completion, the tutorial included.
			AdHandler.AdEventCompleted++;
		}
	}

	/// <summary>
	/// Dims the screen and hides the pause button. It fills in the score and best time, then stops
	/// CameraFollow2D so the camera holds still while the window tweens over 1 second to
	/// resultTarget's x; StarCall runs on arrival.
	/// </summary>
	void ResultWindowCall() {
		darkBG.SetActive(true);
		pauseButton.gameObject.SetActive(false);
		if (MenuHandler.soundEnabled)
			resultWindow.audio.Play();
		scoreText.text = "Score : "+System.Math.Round(smScript.totalScore, 0);
		scoreText.Commit();
		// A stored 0 means no record yet, so this run's time is shown. Update calls this before
		// SetBestTime, so any other value is the record from earlier runs.
		float bestTime = CheckButton.GetBestTime(Application.loadedLevel - 2);
		if(bestTime == 0)
			bestTime = smScript.totalTime;
		timeText.text = "Best Time : " + System.Math.Round(bestTime, 2);
		timeText.Commit();
		Camera.main.GetComponent<CameraFollow2D>().enabled = false;
		LeanTween.moveX(resultWindow, resultTarget.transform.position.x, 1).setOnComplete(StarCall);

		//to allow the user to celebrate their record-breaking win
		if (!isTutorial) {
			// Outside the tutorial, it schedules the share prompt and adds a new AdHandler set to
			// the result-screen menu type on each call.
			StartCoroutine (ShowSharePrompt ());
			AdHandler adHandler = gameObject.AddComponent <AdHandler>();
			adHandler.thisMenu = MenuType.ResultScreen;
		}
	}

	/// <summary>
	/// After 4 seconds it closes any challenge box still open. It then shows the review prompt if
	/// the review is not done, and otherwise opens a challenge box with InviteFbFriends as its
	/// callback.
	/// </summary>
	IEnumerator ShowSharePrompt () {
		yield return new WaitForSeconds (4);

		//disable previously opened message
		if(null != msgChallengeFriends)
			msgChallengeFriends.Cancelled();

		if(!MenuHandler.ReviewCompleted)
			MenuHandler.instance.ReviewPrompt();
		else
			msgChallengeFriends = MessageBox.ShowMessageBox(MessageBoxEvent.None, "Challenge Now", "Share this win and challenge your Facebook friends?", "YES", gameObject, "InviteFbFriends");
	}

	/// <summary>
	/// Closes the challenge box, then asks the MenuHandler on this object, which RequireComponent
	/// guarantees, to post for the current level index.
	/// </summary>
	void InviteFbFriends () {
		//disable previously opened message
		if(null != msgChallengeFriends)
			msgChallengeFriends.Cancelled();

		MenuHandler menuHandler = GetComponent<MenuHandler>();
		menuHandler.CallFbFeed(Application.loadedLevel - 2);
	}
	
	/// <summary>
	/// All three stars start at scale 4 and tween down to 1. With 0 stars all are hidden; with 1
	/// only star1 shows; with 2, star1 shrinks after a 0.5 s delay and then calls ShowStar2; with
	/// 3, star1 shrinks at once and the chain goes on to ShowStar3. Any other count only sets the
	/// scale to 4.
	/// </summary>
	void StarCall() {
		star1.transform.localScale = new Vector3 (4, 4, 1);
		star2.transform.localScale = new Vector3 (4, 4, 1);
		star3.transform.localScale = new Vector3 (4, 4, 1);
		
		if(smScript.starCount ==0) {
			star1.SetActive(false);
			star2.SetActive(false);
			star3.SetActive(false);
		}
		
		if(smScript.starCount == 1) {
			star1.SetActive(true);		
			LeanTween.scale(star1, new Vector3 (1, 1, 1), 0.5f);
			StartCoroutine(ShowStarSplash (0.5f, star1.transform.position));
			star2.SetActive(false);
			star3.SetActive(false);
			if (MenuHandler.soundEnabled)
				star1.audio.Play();
		}
		if(smScript.starCount == 2) {
			star1.SetActive(true);
			if (MenuHandler.soundEnabled)
				star1.audio.Play();
			LeanTween.scale(star1, new Vector3 (1, 1, 1), 0.5f).setDelay(0.5f).setOnComplete(ShowStar2);
			star3.SetActive(false);
			StartCoroutine(ShowStarSplash (0.5f, star1.transform.position));
		}
		if(smScript.starCount == 3) {
			star1.SetActive(true);
			if (MenuHandler.soundEnabled)
				star1.audio.Play();
			LeanTween.scale(star1, new Vector3 (1, 1, 1), 0.5f).setOnComplete(ShowStar2);
			StartCoroutine(ShowStarSplash (0.5f, star1.transform.position));
		}
		
	}

	/// <summary>
	/// Waits half a second, then spawns the EffectResultStar prefab from Resources at the star and
	/// destroys it 1 second later.
	/// </summary>
	IEnumerator ShowStarSplash (float delay, Vector3 position) {
		yield return new WaitForSeconds (0.5f);
		Destroy(Instantiate(Resources.Load("EffectResultStar"), position, Quaternion.identity), 1);
	}

	void ShowStar2()
	{
		star2.SetActive(true);
		if (MenuHandler.soundEnabled)
			star2.audio.Play();
		// The chain continues to the third star only when three were earned.
		if(smScript.starCount == 3)
			LeanTween.scale(star2, new Vector3 (1, 1, 1), 0.5f).setOnComplete(ShowStar3);
		else
			LeanTween.scale(star2, new Vector3 (1, 1, 1), 0.5f);
		StartCoroutine(ShowStarSplash (0.5f, star2.transform.position));
	}
	void ShowStar3()
	{
		star3.SetActive(true);
		if (MenuHandler.soundEnabled)
			star3.audio.Play();
		LeanTween.scale(star3, new Vector3 (1, 1, 1), 0.5f);
		StartCoroutine(ShowStarSplash (0.5f, star3.transform.position));
	}
	
	/// <summary>
	/// The setter hides the pause button while paused and shows it again on resume.
	/// </summary>
	public bool PauseGame {
		get{ return paused;}
		set{ 
			paused = value;
			pauseButton.gameObject.SetActive(!paused);
		}
	}

	/// <summary>
	/// Slides the pause window to its target x in 0.2 s over the dark background.
	/// </summary>
	void PauseMenu () {
		PauseGame = true;
		darkBG.SetActive(true);
		LeanTween.moveX(pauseMenuWinow, pauseMenuTargetPos.transform.position.x, 0.2f);
	}

	/// <summary>
	/// After the window leaves toward Target2, this snaps it back to the start position, so the
	/// next PauseMenu slides in from the same place.
	/// </summary>
	void ResetMenuWindow () {
		pauseMenuWinow.transform.position = 
			new Vector3 (
				pauseMenuStartPos.transform.position.x,
				pauseMenuStartPos.transform.position.y,
				pauseMenuStartPos.transform.position.z
				);
	}

	/// <summary>
	/// Only the y scale is reset to 1; x is kept as it is.
	/// </summary>
	void PauseMenuWindowRescale () {
		if (!paused){
			if (pauseMenuWinow.transform.localScale.y != 1)
				pauseMenuWinow.transform.localScale = new Vector2 (pauseMenuWinow.transform.localScale.x, 1);
		}
	}

	/// <summary>
	/// Clearing paused lets Update unfreeze the bike; the window slides out, then ResetMenuWindow
	/// returns it to the start.
	/// </summary>
	void ResumeGame () {
		PauseGame = false;
		darkBG.SetActive(false);
		LeanTween.moveX(pauseMenuWinow, pauseMenuTarget2Pos.transform.position.x, 0.2f).setOnComplete(ResetMenuWindow);		
	}
	
	/// <summary>
	/// Scene 1 is the scene this menu treats as the level map.
	/// </summary>
	void BackToLevelMap() {
		Application.LoadLevel(1);
	}
	
	void Reload() {
		Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// Closes and forgets the buy box, then opens MenuHandler.velrolorAppLink with this device's ID
	/// appended.
	/// </summary>
	void BuyFullGame() {
		//disable previously opened message
		if(null != msgBuy) {
			msgBuy.Cancelled();
			msgBuy = null;
		}

		Application.OpenURL(MenuHandler.velrolorAppLink + MenuHandler.thisDeviceID);
	}

	/// <summary>
	/// From the tutorial it goes to scene 2. If the next scene is the last one, the tutorial, it
	/// returns to the map. In the free version, levels past maxFreeLevels show the buy box instead;
	/// with maxFreeLevels 5, scene 6 (level 4) gives 4 + 1 = 5, so the box opens.
	/// </summary>
	void NextLevel() {
		if(isTutorial) {
			Application.LoadLevel(2); // go to level 1
		}
		else if (Application.loadedLevel + 1 == Application.levelCount - 1) {
			//if there is no more level
			BackToLevelMap();
		}
		else {
			if (!MenuHandler.isPaidVersion && (Application.loadedLevel - 2 + 1) >= MenuHandler.maxFreeLevels) {
				msgBuy = MessageBox.ShowMessageBox(MessageBoxEvent.None, "Full Version", "You have finished the free levels. Buy the full game?", "Buy now", gameObject, "BuyFullGame");
				return;
			}
			// A locked next level does nothing; no message is shown.
			if (!CheckButton.IsLocked(Application.loadedLevel - 2 + 1)) {
				Application.LoadLevel(Application.loadedLevel + 1);
				return;
			}
		}
	}

	/// <summary>
	/// Disables the controller on the Player-tagged object and makes both wheel rigidbodies
	/// kinematic, so physics stops moving them. The wheels are looked up by name on every call.
	/// </summary>
	public void FreezAllGameObs() {
		freezAll = true;
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<Motorcycle_Controller>().enabled = false;
		
		GameObject rearWheel = GameObject.Find("rear wheel");
		rearWheel.GetComponent<Rigidbody>().isKinematic = true;
		
		GameObject frontWheel = GameObject.Find("front wheel");
		frontWheel.GetComponent<Rigidbody>().isKinematic = true;
	}

	/// <summary>
	/// Exact reverse of FreezAllGameObs: the controller is re-enabled and the wheels are handed
	/// back to physics.
	/// </summary>
	public void UnFreezAllGameObs() {
		freezAll = false;
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<Motorcycle_Controller>().enabled = true;
		
		GameObject rearWheel = GameObject.Find("rear wheel");
		rearWheel.GetComponent<Rigidbody>().isKinematic = false;
		
		GameObject frontWheel = GameObject.Find("front wheel");
		frontWheel.GetComponent<Rigidbody>().isKinematic = false;
	}
}
