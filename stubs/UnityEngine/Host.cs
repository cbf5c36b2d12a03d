// The host's controls over the engine stand-in (not Unity API): reset, scenes, frames, input, prefabs, device answers and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIn
{
	public static class Host
	{
		/// <summary>Unscaled seconds of one frame.</summary>
		public static float frameTime = 0.02f;

		public static List<string> log { get { return World.log; } }
		public static bool Logged(string text) { return World.log.Any(l => l.Contains(text)); }

		/// <summary>An empty world: no objects, scenes, prefs, input, tweens or log; time 0 at scale 1; 1920x1080; the editor's platform.</summary>
		public static void Reset()
		{
			foreach (GameObject g in World.objects) g.destroyed = true;
			World.objects.Clear();
			World.components.Clear();
			World.destroys.Clear();
			World.coroutines.Clear();
			World.later.Clear();
			World.scenes.Clear();
			World.javaAnswers.Clear();
			World.log.Clear();
			World.touching.Clear();
			World.held = null;
			World.pendingLoad = -1;
			World.inFrame = false;
			PlayerPrefs.DeleteAll();
			Input.held.Clear();
			Input.down.Clear();
			Input.mouseHeld = false;
			Input.mouse = Vector3.zero;
			Input.touches = new Touch[0];
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Screen(1920, 1080);
			Application.platform = RuntimePlatform.WindowsEditor;
			Application.loadedLevel = 0;
			Social.Active = new UnityEngine.SocialPlatforms.Local();
			LeanTween.Clear();
			Facebook.FB.Reset();
		}

		/// <summary>The build's scenes in index order: each a name and an action that builds its objects.</summary>
		public static void SetScenes(params Tuple<string, Action>[] scenes)
		{
			World.scenes = scenes.Select(s => new KeyValuePair<string, Action>(s.Item1, s.Item2)).ToList();
		}

		public static void Step() { World.Step(frameTime); }

		public static void Run(float seconds)
		{
			for (int frames = (int)Math.Ceiling(seconds / frameTime - 1e-3); frames > 0; frames--) World.Step(frameTime);
		}

		public static void Press(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); }

		public static void Mouse(Vector3 position, bool pressed)
		{
			Input.mouse = position;
			Input.mouseHeld = pressed;
		}

		/// <summary>Sets the touches; as on a phone, the mouse position follows the first one.</summary>
		public static void Touches(params Touch[] touches)
		{
			Input.touches = touches;
			if (touches.Length > 0) Input.mouse = touches[0].position;
		}

		public static void Screen(int width, int height)
		{
			UnityEngine.Screen.width = width;
			UnityEngine.Screen.height = height;
		}

		public static RuntimePlatform Platform { set { Application.platform = value; } }

		/// <summary>Builds an object tree outside the scene, as an inspector prefab: never found, awoken or updated; its clones are.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			World.buildingPrefab = true;
			try { return build(); }
			finally { World.buildingPrefab = false; }
		}

		/// <summary>The Facebook stand-in's Graph API table: query, then the JSON it answers.</summary>
		public static Dictionary<string, string> FacebookAnswers { get { return Facebook.FB.answers; } }
		public static bool FacebookRefuses { set { Facebook.FB.refuses = value; } }
		public static string FacebookDeepLink { set { Facebook.FB.deepLink = value; } }

		/// <summary>What AndroidJavaObject(className).Call(method) answers.</summary>
		public static void Java(string className, string method, object answer) { World.javaAnswers[className + "." + method] = answer; }
	}
}
