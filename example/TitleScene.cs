using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds in code what the title scene holds, as the host's scene file would, and lists the build's
/// scenes: 0 title, 1 level map, 2 to 26 the 25 levels, 27 the tutorial.
/// </summary>
public static class TitleScene
{
	/// <summary>
	/// Order fixes the indices: Title 0, LevelMap 1, Level1 to Level25 at 2 to 26, Tutorial 27.
	/// Every level and the tutorial use the same level action.
	/// </summary>
	public static Tuple<string, Action>[] BuildScenes(Action levelMap, Action level)
	{
		return new[] { Tuple.Create("Title", (Action)Build), Tuple.Create("LevelMap", levelMap) }
			.Concat(Enumerable.Range(1, 25).Select(i => Tuple.Create("Level" + i, level)))
			.Concat(new[] { Tuple.Create("Tutorial", level) }).ToArray();
	}

	/// <summary>
	/// x and y are set after parenting, so they are world coordinates. z keeps the new transform's
	/// own value.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, go.transform.position.z);
		go.SetActive(active);
		return go;
	}

	public static tk2dUIItem Button(string name, GameObject target, string method, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<BoxCollider>();
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	public static Camera MainCamera()
	{
		GameObject go = Obj("Main Camera");
		// Camera.main returns only an enabled camera with this tag.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		return go.AddComponent<Camera>();
	}

	public static void Build()
	{
		MainCamera();

		GameObject menu = Obj("Menu");
		menu.AddComponent<MenuHandler>();
		menu.AddComponent<AdHandler>().thisMenu = MenuType.MainMenu;

		GameObject music = Obj("MusicPlayer");
		music.AddComponent<AudioSource>().clip = new AudioClip { name = "title_music" };
		music.AddComponent<MusicPlayer>();

		GameObject fb = Obj("FbHandler");
		fb.AddComponent<FbHandler>().objGA = StandIn.Host.Prefab(() => {
			GameObject ga = new GameObject("GAv3");
			ga.AddComponent<GoogleAnalyticsV3>();
			return ga;
		});
		Obj("GooglePlayHelper").AddComponent<GooglePlayHelper>();
		Obj("ScreenInfo").AddComponent<ScreenInfo>();

		GameObject ui = Obj("ButtonSelection");
		ButtonSelection selection = ui.AddComponent<ButtonSelection>();
		GameObject buttons = Obj("Buttons", ui.transform);
		string[] names = { "Play", "Option", "LeaderBoard", "MoreGames" };
		// Each button sends a message named after itself to the ButtonSelection object. y drops by
		// one per button, from Play at 1.5 to MoreGames at -1.5, all at x 14.
		GameObject[] menuButtons = names.Select((n, i) => Button(n, ui, n, buttons.transform, 14f, 1.5f - i).gameObject).ToArray();
		selection.buttons = buttons;
		selection.darkBG = Obj("DarkBG", ui.transform, 0, 0, false);
		selection.subMenuBG = Obj("SubMenuBG", ui.transform, 0, 0, false);
		selection.subMenuBG.transform.localScale = new Vector3(0.1f, 1f, 1f);
		selection.optionText = Obj("OptionText", ui.transform, 0, 1.5f, false);
		selection.soundOn = Button("SoundOn", ui, "SoundOn", ui.transform, -1f).gameObject;
		selection.soundOff = Button("SoundOff", ui, "SoundOff", ui.transform, 1f).gameObject;
		foreach (GameObject b in new[] { selection.soundOn, selection.soundOff }) {
			b.transform.localScale = new Vector3(2f, 2f, 2f);
			b.SetActive(false);
		}

		GameObject rickshaw = Obj("Rickshaw", null, -12f, -3f);
		rickshaw.transform.localScale = new Vector3(3f, 3f, 1f);
		RickshawAnimMenu anim = rickshaw.AddComponent<RickshawAnimMenu>();
		anim.moveTargetMini = Obj("RickshawTargetMini", null, -4f, -3f);
		anim.moveTargetBig = Obj("RickshawTargetBig", null, 12f, -3f);
		anim.delayTimeForBanner = 1f;
		anim.txtOperator = Obj("Operator", null, 0f, 4.5f).AddComponent<tk2dTextMesh>();

		GameObject intro = Obj("BreakDownSprite");
		BreakDownSprite breakDown = intro.AddComponent<BreakDownSprite>();
		for (int i = 1; i <= 7; i++) {
			// Fields are looked up by name. "target" + i + i joins strings, so i = 3 gives
			// target33, not target6. Targets sit at x = i - 4 (-3 to 3), and the doubled ones at
			// twice that (-6 to 6).
			typeof(BreakDownSprite).GetField("sprite" + i).SetValue(breakDown, Obj("Sprite" + i, null, 0f, 2f));
			typeof(BreakDownSprite).GetField("target" + i).SetValue(breakDown, Obj("Target" + i, null, i - 4f, 3f));
			typeof(BreakDownSprite).GetField("target" + i + i).SetValue(breakDown, Obj("Target" + i + i, null, 2f * (i - 4), 6f));
		}
		breakDown.mainMenuBG = Obj("MainMenuBG", null, 0f, -10f);
		breakDown.mainMenuBGtarget = Obj("MainMenuBGTarget", null, 0f, 0f);
		breakDown.mainMenuBGtarget2 = Obj("MainMenuBGTarget2", null, -2f, 0f);
		breakDown.bgFade = Obj("BGFade");
		breakDown.title = Obj("Title", null, 0f, 3f);
		breakDown.buttons = menuButtons;
		breakDown.buttonMoveDis = 8f;
	}
}
