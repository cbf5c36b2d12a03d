/*
 * Decides when to show full-screen and video ads as menu screens appear, and shows them through
 * the ad SDKs. Each time a menu with this component is activated, it waits a short delay and
 * checks that the saved event count has reached MatchConfig.numTotalEventToShowAd and that the
 * game is not the paid version. It then adds one to that menu's appearance count for every ad
 * network. Any network whose count equals its configured threshold for the menu has its show
 * method called, and that count goes back to zero. Every show method first returns early when
 * MenuHandler.upgradeAvailable[0] is true.
 */
using UnityEngine;
using System.Collections;

public class AdHandler : MonoBehaviour {

	/// <summary>
	/// Picks the slot in each static counter array and the threshold index used in Update: MainMenu
	/// reads index 1, GameOver 2, GamePause 3 and ResultScreen 5 of each adSettings array.
	/// </summary>
	public MenuType thisMenu = MenuType.GameOver;
	/// <summary>
	/// These are static, so the counters are shared by every AdHandler of the same menu for the
	/// whole session. They are indexed by (int)MenuType, so every MenuType used must come before Total.
	/// </summary>
	public static int[] screenAppearanceChartboost = new int[(int)MenuType.Total];
	public static int[] screenAppearanceGoogleAds = new int[(int)MenuType.Total];
	public static int[] screenAppearanceApplovin = new int[(int)MenuType.Total];
	public static int[] screenAppearanceiAd = new int[(int)MenuType.Total];
	public static int[] screenAppearanceAdcolony = new int[(int)MenuType.Total];
	/// <summary>
	/// -1 marks the value as not yet read from player prefs, so the getter loads it at most once
	/// per session.
	/// </summary>
	private static int adEventCompleted = -1;
	
	public static int AdEventCompleted
	{
		get
		{
			if(adEventCompleted == -1)
			{
				// When parsing fails, TryParse sets the out value to 0, so a missing or unreadable
				// pref counts as zero events.
				int.TryParse(MatchConfig.PlayerPrefLoad("_AdEventCompleted_"), out adEventCompleted);
				// Clamping negative stored values to 0 also keeps the cached value from staying at
				// -1, which would force a reload on every read.
				if(adEventCompleted < 0) adEventCompleted = 0;
			}

			return adEventCompleted;
		}
		
		set
		{
			// The setter updates the cache and writes it straight to player prefs, so the count
			// survives restarts.
			adEventCompleted = value;
			MatchConfig.PlayerPrefSave("_AdEventCompleted_", adEventCompleted+"", true);
		}
	}

	/// <summary>
	/// Ensures each activation of the menu counts as at most one appearance; it is cleared once an
	/// appearance is counted.
	/// </summary>
	private bool bPendingAd;
	private float adDelay;
	
	void Awake()
	{
		bPendingAd = true;
		
		if(thisMenu == MenuType.GameOver || thisMenu == MenuType.ResultScreen)
			adDelay = 2;
		else
			adDelay = 2;
	}
	
	void OnDisable()
	{
		// Re-arms the handler when the menu is hidden, so the next activation counts as a new
		// appearance after a fresh delay.
		bPendingAd = true;
		
		if(thisMenu == MenuType.GameOver || thisMenu == MenuType.ResultScreen)
			adDelay = 2;
		else
			adDelay = 2;
	}
	
	void Update () 
	{
		// Counts down by frame time. With adDelay at 2, no ad logic runs for about two seconds
		// after the menu appears.
		if(adDelay > 0)
		{
			adDelay -= Time.deltaTime;	
			return;
		}

		// These gates come before bPendingAd is cleared, so an appearance is not counted while
		// they block it. If the event count reaches the threshold while the menu is still shown,
		// the pending appearance is counted then.
		if(AdEventCompleted < MatchConfig.numTotalEventToShowAd) return;

		if(MenuHandler.isPaidVersion) return;

		if(bPendingAd)
		{
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				Debug.Log("Handling Ads");
			}
			
			
			
			bPendingAd = false;
			
			// All five counters advance on every counted appearance, even for a menu type with no
			// case in the switch below. Those counters keep growing and never trigger an ad.
			screenAppearanceChartboost[(int)thisMenu]++ ;
			screenAppearanceiAd[(int)thisMenu]++ ;
			screenAppearanceGoogleAds[(int)thisMenu]++ ;
			screenAppearanceApplovin[(int)thisMenu]++ ;
			screenAppearanceAdcolony[(int)thisMenu]++ ;
			
			// Example: if adSettingsChartboost[2] were 3, the third counted GameOver appearance
			// would show a Chartboost interstitial and reset the count to 0, and the sixth would
			// show it again.
			switch (thisMenu)
			{
			case MenuType.MainMenu:
				
				// The check is for equality, and the counter has already been incremented to at
				// least 1. A threshold of 0 or less therefore never matches.
				if(screenAppearanceChartboost[(int)thisMenu] == MatchConfig.adSettingsChartboost[1])
				{
					ShowChartboostInterstitial();
					screenAppearanceChartboost[(int)thisMenu] = 0;
				}
				
				
				if(screenAppearanceiAd[(int)thisMenu] == MatchConfig.adSettingsiAd[1])
				{
					ShowIAdInterstitial();
					screenAppearanceiAd[(int)thisMenu] = 0;
				}
				
				
				
				if(screenAppearanceGoogleAds[(int)thisMenu] == MatchConfig.adSettingsGoogleAds[1])
				{
					ShowGoogleAdsInterstitial();
					screenAppearanceGoogleAds[(int)thisMenu] = 0;
				}
				
				
				if(screenAppearanceApplovin[(int)thisMenu] == MatchConfig.adSettingsApplovin[1])
				{
					ShowApplovinInterstitial();
					screenAppearanceApplovin[(int)thisMenu] = 0;
				}
				
				
				if(screenAppearanceAdcolony[(int)thisMenu] == MatchConfig.adSettingsAdcolony[1])
				{
					PlayAVideo();
					screenAppearanceAdcolony[(int)thisMenu] = 0;
				}
				
				break;
				
			case MenuType.ResultScreen:
				
				if(screenAppearanceChartboost[(int)thisMenu] == MatchConfig.adSettingsChartboost[5])
				{
					ShowChartboostInterstitial();
					screenAppearanceChartboost[(int)thisMenu] = 0;
				}
				if(screenAppearanceiAd[(int)thisMenu] == MatchConfig.adSettingsiAd[5])
				{
					ShowIAdInterstitial();
					screenAppearanceiAd[(int)thisMenu] = 0;
				}
				if(screenAppearanceGoogleAds[(int)thisMenu] == MatchConfig.adSettingsGoogleAds[5])
				{
					ShowGoogleAdsInterstitial();
					screenAppearanceGoogleAds[(int)thisMenu] = 0;
				}
				if(screenAppearanceApplovin[(int)thisMenu] == MatchConfig.adSettingsApplovin[5])
				{
					ShowApplovinInterstitial();
					screenAppearanceApplovin[(int)thisMenu] = 0;
				}
				if(screenAppearanceAdcolony[(int)thisMenu] == MatchConfig.adSettingsAdcolony[5])
				{
					PlayAVideo();
					screenAppearanceAdcolony[(int)thisMenu] = 0;
				}
				break;
				
				
			case MenuType.GameOver:
				
				if(screenAppearanceChartboost[(int)thisMenu] == MatchConfig.adSettingsChartboost[2])
				{
					ShowChartboostInterstitial();
					screenAppearanceChartboost[(int)thisMenu] = 0;
				}
				if(screenAppearanceiAd[(int)thisMenu] == MatchConfig.adSettingsiAd[2])
				{
					ShowIAdInterstitial();
					screenAppearanceiAd[(int)thisMenu] = 0;
				}
				if(screenAppearanceGoogleAds[(int)thisMenu] == MatchConfig.adSettingsGoogleAds[2])
				{
					ShowGoogleAdsInterstitial();
					screenAppearanceGoogleAds[(int)thisMenu] = 0;
				}
				if(screenAppearanceApplovin[(int)thisMenu] == MatchConfig.adSettingsApplovin[2])
				{
					ShowApplovinInterstitial();
					screenAppearanceApplovin[(int)thisMenu] = 0;
				}
				if(screenAppearanceAdcolony[(int)thisMenu] == MatchConfig.adSettingsAdcolony[2])
				{
					PlayAVideo();
					screenAppearanceAdcolony[(int)thisMenu] = 0;
				}
				break;
				
			case MenuType.GamePause:
				
				if(screenAppearanceChartboost[(int)thisMenu] == MatchConfig.adSettingsChartboost[3])
				{
					ShowChartboostInterstitial();
					screenAppearanceChartboost[(int)thisMenu] = 0;
				}
				if(screenAppearanceiAd[(int)thisMenu] == MatchConfig.adSettingsiAd[3])
				{
					ShowIAdInterstitial();
					screenAppearanceiAd[(int)thisMenu] = 0;
				}
				if(screenAppearanceGoogleAds[(int)thisMenu] == MatchConfig.adSettingsGoogleAds[3])
				{
					ShowGoogleAdsInterstitial();
					screenAppearanceGoogleAds[(int)thisMenu] = 0;
				}
				if(screenAppearanceApplovin[(int)thisMenu] == MatchConfig.adSettingsApplovin[3])
				{
					ShowApplovinInterstitial();
					screenAppearanceApplovin[(int)thisMenu] = 0;
				}
				if(screenAppearanceAdcolony[(int)thisMenu] == MatchConfig.adSettingsAdcolony[3])
				{
					PlayAVideo();
					screenAppearanceAdcolony[(int)thisMenu] = 0;
				}
				break;
			}
			
		}
	}

	public void ShowChartboostInterstitial()
	{
		if(MenuHandler.upgradeAvailable[0]) return;

		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debug.Log("%%% Chartboost fullscreen");
		}
		
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}
	
	
	
	public void ShowGoogleAdsInterstitial()
	{
		if(MenuHandler.upgradeAvailable[0]) return;

		// Shows the ad in a coroutine, because the AdMob interstitial may still be loading when
		// this is called.
		StartCoroutine(TryAdmobInterstitial());
	}
	
	
	private IEnumerator TryAdmobInterstitial()
	{
		// Polls once per frame until the ad has loaded. Unity ends the coroutine early if this
		// GameObject is deactivated or destroyed, and then no ad is shown.
		while(!MenuHandler.admobInterstitial.IsLoaded())
		{
			yield return null;
		}
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debug.Log("%%% GoogleAds fullscreen");
		}
		
		MenuHandler.admobInterstitial.Show();
	}
	
	
	public void PlayAVideo(string zoneID = "YOUR_ADCOLONY_ZONE_ID")
	{
		if(MenuHandler.upgradeAvailable[0]) return;

		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debug.Log("%%% Video ad");
		}
		
		// If no video is available for the zone, nothing is shown. The caller still resets the
		// AdColony counter, so the next chance comes only after another full threshold of
		// appearances.
		if(AdColony.IsVideoAvailable(zoneID))
		{
			// The flag is set before the video starts, so other code that reads
			// MenuHandler.showingVideoAd already sees it when the ad begins.
			MenuHandler.showingVideoAd = true;
			AdColony.ShowVideoAd(zoneID);
		}
	}
	
	public void ShowApplovinBanner()
	{
		if(MenuHandler.upgradeAvailable[0]) return;
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debug.Log("%%% AppLovin banner");
		}
		
		
	}
	
	
	
	
	public void ShowApplovinInterstitial()
	{
		if(MenuHandler.upgradeAvailable[0]) return;
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debug.Log("%%% AppLovin interstitial");
		}
		
		
		
	}
	
	
	
	
	public void ShowIAdBanner()
	{
		if(MenuHandler.upgradeAvailable[0]) return;
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debug.Log("%%% iAD interstitial");
		}
		
		
	}
	
	
	
	
	private void OnFullscreenLoaded()
	{
		if(MenuHandler.upgradeAvailable[0]) return;
		
		
		
	}
	
	
	
	
	
	public void ShowIAdInterstitial()
	{
		if(MenuHandler.upgradeAvailable[0]) return;
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debug.Log("%%% iAD interstitial");
		}
		
		
		
	}
	
	
	
	
	
	
}
