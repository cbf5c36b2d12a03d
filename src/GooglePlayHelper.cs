using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GooglePlayHelper : MonoBehaviour {
	private static string leaderboard = "YOUR_LEADERBOARD_ID";

	public ILeaderboard scoreLeaderboard;

	// Use this for initialization
	void Start () {
		// Activate must run before the Social calls so that they go to Play Games.
		PlayGamesPlatform.Activate();
		scoreLeaderboard = Social.CreateLeaderboard();
		scoreLeaderboard.id = leaderboard;
		LogIn();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Login function
	public static void  LogIn(){
		Social.localUser.Authenticate((bool success) => {
			if(success){
				Debug.Log("Login Sucess");
			}else{
				Debug.Log("Login failed");
			}
		});
	}

	//Show Leaderboard UI for google play user
	public static void OnShowLeaderBoard(){
		Social.ShowLeaderboardUI();
	}

	//Post Score to leaderboard for google play user
	public static void OnAddScoreToLeaderBorad(long score){
		// Without sign-in the score is dropped with no message. A successful post opens the
		// leaderboard UI.
		if(Social.localUser.authenticated){
			Social.ReportScore(score,leaderboard,(bool success) => {
				if(success){ OnShowLeaderBoard(); }
				else{ Debug.Log("Add Score Fail"); }
			});
		}
	}

	//Log out current google play user
	public static void OnLogOut(){
		((PlayGamesPlatform)Social.Active).SignOut ();
	}
}
