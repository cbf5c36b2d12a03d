// Stand-in for the Google Play Games plug-in: sign-in succeeds and scores are kept in memory; not the real service.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		protected override string Name { get { return "Google Play Games"; } }

		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void SignOut()
		{
			signedIn = false;
			Debug.Log(Name + ": signed out");
		}
	}
}
