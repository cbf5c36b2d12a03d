/*
 * Drives one level button on the level map. It also holds static helpers that keep per-level
 * progress in PlayerPrefs under "level", "star" and "bestTime" keys plus "RunningLevel". In Awake
 * the button routes its tk2d click to Clicked. Clicked either offers the full game, refuses a
 * locked level, or loads that level's scene.
 */
using UnityEngine;

public class CheckButton : MonoBehaviour {

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	private GameObject targetObject;
	public tk2dUIItem messageSend;
	public CheckPoint cp;
	public int id;

	int  status = -1;
	MessageBox msgBuy;
	// Use this for initialization
	void Awake () {
		SetButtonScript();

	}

	void Start()
	{
		cp = FindObjectOfType(typeof(CheckPoint)) as CheckPoint;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static bool IsLocked(int levelID)
	{
		
		int lockStatus = PlayerPrefs.GetInt("level" + levelID);
		// A missing key reads as 0, so every level except 0 starts locked.
		if(lockStatus == 0)
		{
			if(levelID == 0)
				return false;
			else
				return true;
		}	
		else
		{
			return false;
		}
	}
	
	public static void UnlockLevel(int levelID)
	{
		
		PlayerPrefs.SetInt("level" + levelID,1);

		int currentLevel = PlayerPrefs.GetInt("RunningLevel");
		// RunningLevel only moves forward: with 4 stored, unlocking level 3 leaves it at 4.
		if(currentLevel < levelID)
			PlayerPrefs.SetInt("RunningLevel",levelID);
		
		Debug.Log("LevelID"+ PlayerPrefs.GetInt("level" + levelID));

		PlayerPrefs.Save();
	}
	
	public static void LevelStar (int levelID,int starCount)
	{
		int currentStarCount = PlayerPrefs.GetInt("star" + levelID);
		// Keeps the best star count; a lower result never overwrites it.
		if(currentStarCount < starCount)
		{
			PlayerPrefs.SetInt("star" + levelID, starCount);
			PlayerPrefs.Save();
		}
	}
	
	public static int StarInLevel(int levelID)
	{
		return PlayerPrefs.GetInt("star" + levelID);
	}


	public static void SetBestTime(int levelID,float time)
	{

		float currentTime = PlayerPrefs.GetFloat("bestTime" + levelID);
		// A stored 0 means no time yet, so the first time is always saved. After that, only a
		// faster time is saved; for example, 40 replaces 42.5.
		if( time < currentTime || currentTime == 0)
		{
			PlayerPrefs.SetFloat("bestTime" + levelID,time);
			PlayerPrefs.Save();
		}
	}
	
	public static float GetBestTime(int levelID)
	{
		return PlayerPrefs.GetFloat("bestTime" + levelID);
	}

	void BuyFullGame()
	{
		// Closes an open purchase dialog before opening the store link.
		if(null != msgBuy)
		{
			msgBuy.Cancelled();
			msgBuy = null;
		}
		
		Application.OpenURL(MenuHandler.velrolorAppLink + MenuHandler.thisDeviceID);
	}

	void Clicked()
	{		
		if(!MenuHandler.isPaidVersion && id >= MenuHandler.maxFreeLevels)
		{
			msgBuy = MessageBox.ShowMessageBox(MessageBoxEvent.None,
			                                   "Full Version",
			                                   "You have finished the free levels. Buy the full game?",
			                                   "Buy now",
			                                   gameObject,
			                                   "BuyFullGame",
			                                   string.Empty,
			                                   null );
			return;
		}
		
		if(IsLocked(id) == true)
		{
			Debug.Log("Level is locked");
		}
		else
		{
			if(!MenuHandler.isPaidVersion)
			{
				Debug.Log("Loading level " + id + ", Max: " + MenuHandler.maxFreeLevels);
			}
			// Scene indices are offset by 2, so level 0 loads scene 2.
			Application.LoadLevel(2 + id);
		}
	}
	
	
	void SetButtonScript()
	{
		messageSend = GetComponent<tk2dUIItem>();
		targetObject = GameObject.Find("WayPoints");
		
		messageSend.sendMessageTarget = gameObject;
		messageSend.SendMessageOnClickMethodName = "Clicked";

		int currentLevel = PlayerPrefs.GetInt("RunningLevel");

		// The current running level's button pulses between its normal size and 1.3x in a
		// ping-pong loop.
		if(id == currentLevel)
		LeanTween.scale(gameObject,new Vector3(1.3f,1.3f,1f),1.0f).setRepeat(0).setLoopType(LeanTweenType.pingPong);
	}
}
