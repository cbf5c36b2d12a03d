using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// On the title scene's menu object and on InGameMenu's object. Holds the sound setting, the
/// paid and upgrade state, the AdMob interstitial and the review and share prompts. Awake applies
/// the game config; Update keeps it fresh from the server.
/// </summary>
public class MenuHandler : MonoBehaviour {
	public static MenuHandler instance;

	// No paid check exists in this build, so the game stays the free version.
	public static bool isPaidVersion = false;
	public static bool[] upgradeAvailable = new bool[1];
	public static InterstitialAd admobInterstitial;
	public static bool showingVideoAd;
	public static int maxFreeLevels = 5;
	public static string velrolorAppLink = "YOUR_FULL_VERSION_LINK?device=";
	public static string thisDeviceID = SystemInfo.deviceUniqueIdentifier;
	const string reviewLink = "YOUR_STORE_PAGE_LINK";

	MessageBox msgReview;

	/// <summary>
	/// Kept in PlayerPrefs, on until the player turns it off.
	/// </summary>
	public static bool soundEnabled {
		get { return PlayerPrefs.GetInt("SoundEnabled", 1) == 1; }
		set {
			PlayerPrefs.SetInt("SoundEnabled", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static bool ReviewCompleted {
		get { return PlayerPrefs.GetInt("ReviewCompleted") == 1; }
		set {
			PlayerPrefs.SetInt("ReviewCompleted", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	void Awake () {
		instance = this;
		MatchConfig.LoadDefaultSettings();

		if (null == admobInterstitial) {
			admobInterstitial = new InterstitialAd(MatchConfig.AdmobAdUnitID);
			admobInterstitial.LoadAd(new AdRequest.Builder().Build());
		}
	}

	void Update () {
		MatchConfig.ServerLoadConfig();
	}

	public void SoundToggled () {
		soundEnabled = !soundEnabled;
	}

	public void ReviewPrompt () {
		msgReview = MessageBox.ShowMessageBox(MessageBoxEvent.None, "Rate Us", "Enjoying the ride? Please rate the game.", "RATE", gameObject, "OpenReviewPage");
	}

	void OpenReviewPage () {
		if (null != msgReview)
			msgReview.Cancelled();

		ReviewCompleted = true;
		Application.OpenURL(reviewLink);
	}

	public void CallFbFeed (int level) {
		FbHandler.instance.FbScreenshot("I finished level " + (level + 1) + ". Can you beat my time?");
	}
}
