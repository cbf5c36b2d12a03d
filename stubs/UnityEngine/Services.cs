// Stand-in for Unity's static services (Time, Input, Screen, Application, Debug, PlayerPrefs, WWW, SystemInfo, AndroidJavaObject, Resources); not the real engine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return, LeftArrow, RightArrow, UpArrow, DownArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Touch(TouchPhase phase, Vector2 position) { this.phase = phase; this.position = position; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static bool mouseHeld;
		internal static Vector3 mouse;
		internal static Touch[] touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyByName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyByName(name)); }

		static KeyCode KeyByName(string name)
		{
			switch (name)
			{
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
			}
			KeyCode key;
			if (!Enum.TryParse(name, true, out key)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return key;
		}

		/// <summary>
		/// Only button 0 can ever be down; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsEditor;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return loadedLevel < World.scenes.Count ? World.scenes[loadedLevel].Key : string.Empty; } }
		public static int levelCount { get { return World.scenes.Count; } }
		public static void LoadLevel(int index) { World.RequestLoad(index); }
		/// <summary>
		/// Only logs the URL, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { World.Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { World.Write("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Does nothing, because values live only in the static dictionary and are lost when the
		/// process ends, while Unity writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	/// <summary>Fetches the URL for real over HTTP; text is empty when the fetch fails.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> fetch;

		public WWW(string url)
		{
			fetch = Task.Run(async () => { try { return await client.GetStringAsync(url); } catch (Exception e) { Debug.Log("WWW " + url + ": " + e.Message); return string.Empty; } });
		}

		public bool isDone { get { return fetch.IsCompleted; } }
		public string text { get { return isDone ? fetch.Result : string.Empty; } }
	}

	public sealed class WWWForm
	{
		internal Dictionary<string, object> fields = new Dictionary<string, object>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		/// <summary>
		/// fileName is dropped, whereas Unity sends it as the file name of that part of the upload.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { fields[fieldName] = contents; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToString("N"); }
		}
	}

	/// <summary>Answers what the host set for the class and method, else default(T).</summary>
	public class AndroidJavaObject
	{
		readonly string className;
		/// <summary>
		/// className only keys the lookup in Call, and the constructor and method arguments are
		/// ignored; Unity creates a Java object and passes the arguments to it.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public T Call<T>(string methodName, params object[] args)
		{
			object v;
			return World.javaAnswers.TryGetValue(className + "." + methodName, out v) ? (T)v : default(T);
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		public static Object Load(string path)
		{
			GameObject prefab;
			if (!loaded.TryGetValue(path, out prefab))
			{
				string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				prefab = System.IO.File.Exists(file) ? Prefabs.Read(System.IO.File.ReadAllText(file)) : null;
				loaded[path] = prefab;
			}
			return prefab;
		}
	}
}
