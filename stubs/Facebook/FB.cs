// Stand-in for the Facebook SDK: sign-in, Graph API answers from the host's table, feed and deep links, logged and answered on the next frame; not the real service.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture Texture { get; private set; }
	public FBResult(string text, string error = null) { Text = text; Error = error; }
}

namespace Facebook
{
	/// <summary>
	/// Only GET and DELETE here, unlike the Facebook SDK, which also has POST.
	/// </summary>
	public enum HttpMethod { GET, DELETE }

	public static class FB
	{
		internal static Dictionary<string, string> answers = new Dictionary<string, string>();
		internal static bool refuses;
		internal static string deepLink;
		static bool loggedIn;

		internal static void Reset()
		{
			answers.Clear();
			refuses = false;
			deepLink = null;
			loggedIn = false;
		}

		public static bool IsLoggedIn { get { return loggedIn; } }
		/// <summary>
		/// A fixed id once signed in, unlike Facebook, which gives the signed-in user's own id.
		/// </summary>
		public static string UserId { get { return loggedIn ? "1000" : string.Empty; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			Debug.Log("FB.Init");
			// Called at once, inside Init, unlike the SDK, which completes later.
			onInitComplete();
		}

		public static void Login(string scope, FacebookDelegate callback)
		{
			loggedIn = !refuses;
			Debug.Log("FB.Login " + scope + (loggedIn ? ": signed in" : ": refused"));
			FBResult result = loggedIn ? new FBResult("{}") : new FBResult(null, "Login refused");
			World.later.Add(() => callback(result));
		}

		public static void Logout()
		{
			loggedIn = false;
			Debug.Log("FB.Logout");
		}

		public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }

		/// <summary>Answers the query from the host's table, or an error for any other query.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate callback)
		{
			string text;
			bool known = answers.TryGetValue(query, out text);
			Debug.Log("FB.API " + method + " " + query + (known ? "" : ": error"));
			FBResult result = known ? new FBResult(text) : new FBResult(null, "Unknown query " + query);
			World.later.Add(() => callback(result));
		}

		public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", FacebookDelegate callback = null)
		{
			Debug.Log("FB.Feed " + link + " \"" + linkDescription + "\"");
			if (callback != null) World.later.Add(() => callback(new FBResult("{\"id\":\"post\"}")));
		}

		public static void GetDeepLink(FacebookDelegate callback)
		{
			FBResult result = new FBResult(deepLink);
			World.later.Add(() => callback(result));
		}
	}

	namespace MiniJSON
	{
		/// <summary>Hands on to System.Text.Json: objects, lists, strings, longs, doubles and bools.</summary>
		public static class Json
		{
			public static object Deserialize(string json)
			{
				using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(json)) return Convert(doc.RootElement);
			}

			static object Convert(System.Text.Json.JsonElement e)
			{
				switch (e.ValueKind)
				{
					case System.Text.Json.JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
					case System.Text.Json.JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
					case System.Text.Json.JsonValueKind.String: return e.GetString();
					case System.Text.Json.JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
					case System.Text.Json.JsonValueKind.True: return true;
					case System.Text.Json.JsonValueKind.False: return false;
					default: return null;
				}
			}
		}
	}
}

/// <summary>Parses the Graph API answers that FbHandler reads.</summary>
public static class Util
{
	static Dictionary<string, object> Parse(string text) { return (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(text); }

	public static Dictionary<string, string> DeserializeJSONProfile(string response)
	{
		return Parse(response).Where(p => p.Value is string).ToDictionary(p => p.Key, p => (string)p.Value);
	}

	public static List<object> DeserializeJSONFriends(string response)
	{
		object friends;
		return Parse(response).TryGetValue("friends", out friends) ? (List<object>)((Dictionary<string, object>)friends)["data"] : new List<object>();
	}

	public static List<object> DeserializeRequests(string response)
	{
		object data;
		return Parse(response).TryGetValue("data", out data) ? (List<object>)data : new List<object>();
	}

	public static string GetPictureURL(string facebookID, int? width = null, int? height = null)
	{
		return "/" + facebookID + "/picture?width=" + width + "&height=" + height;
	}
}
