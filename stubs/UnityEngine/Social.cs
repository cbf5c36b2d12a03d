// Stand-in for Unity's Social API and its local platform: scores kept in memory; not the real engine.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ILeaderboard
	{
		string id { get; set; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		ILeaderboard CreateLeaderboard();
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	public class Local : ISocialPlatform, ILocalUser
	{
		sealed class Board : ILeaderboard { public string id { get; set; } }

		protected virtual string Name { get { return "Social (local)"; } }
		protected bool signedIn;
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }
		public void Authenticate(Action<bool> callback) { signedIn = true; Debug.Log(Name + ": signed in"); callback(true); }
		public ILeaderboard CreateLeaderboard() { return new Board(); }
		public void ReportScore(long score, string board, Action<bool> callback) { scores[board] = score; Debug.Log(Name + ": score " + score + " to " + board); callback(true); }
		public void ShowLeaderboardUI() { Debug.Log(Name + ": leaderboard " + string.Join(", ", scores)); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
