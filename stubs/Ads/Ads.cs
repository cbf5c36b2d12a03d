// Stand-ins for the Chartboost, AdColony and AdMob plug-ins: each logs what it would show; not the real ad services.
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string location;
		CBLocation(string location) { this.location = location; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public override string ToString() { return location; }
	}

	public static class Chartboost
	{
		public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost: interstitial at " + location); }
		public static void showMoreApps(CBLocation location) { Debug.Log("Chartboost: more apps at " + location); }
	}
}

public static class AdColony
{
	/// <summary>
	/// Always true here, unlike AdColony, which reports whether a video is ready.
	/// </summary>
	public static bool IsVideoAvailable(string zoneId) { return true; }
	public static void ShowVideoAd(string zoneId) { Debug.Log("AdColony: video in " + zoneId); }
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() { Debug.Log("AdMob: interstitial " + adUnitId); }
	}
}
