/*
 * Builds the level map and the level scenes out of GameObjects and components, then runs the
 * test's extra action last, so that it can find or change the standard objects. The map has a
 * panning camera and eight checkpoint buttons. A level has the bike with its wheels, body and body
 * trigger, a finish trigger, a ghost rider and the in-game, pause and result menus. Star places a
 * collectible for tests that need one.
 */
using System;
using UnityEngine;

/// <summary>
/// The level map and level scenes, built in code as their scene files would hold them. A test may
/// add to the next scene through extra.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This is run at the end of both LevelMap and Level, so one action can serve several loads
	/// within a test. When it is null, nothing is added.
	/// </summary>
	public static Action extra;
	/// <summary>
	/// This is the x of the finish trigger, and tests use it to work out track lengths.
	/// </summary>
	public const float FinishX = 6f;

	static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true) { return TitleScene.Obj(name, parent, x, y, active); }

	public static void LevelMap()
	{
		// The camera pans over the 40 by 20 art size of the map sprite.
		CameraPanning panning = TitleScene.MainCamera().gameObject.AddComponent<CameraPanning>();
		panning.spriteLayer = Obj("Map").AddComponent<tk2dSprite>();
		panning.spriteLayer.artSize = new Vector2(40f, 20f);
		CheckPoint map = Obj("WayPoints").AddComponent<CheckPoint>();
		map.checkPoints = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			// The checkpoints are 4 apart, from x -14 for CheckPoint0 to x 14 for CheckPoint7.
			GameObject button = TitleScene.Button("CheckPoint" + i, null, "", null, i * 4f - 14f, 0f).gameObject;
			CheckButton cb = button.AddComponent<CheckButton>();
			// All three stars start inactive, so a button shows none until the game turns them on.
			cb.star1 = Obj("Star1", button.transform, 0, 0, false);
			cb.star2 = Obj("Star2", button.transform, 0, 0, false);
			cb.star3 = Obj("Star3", button.transform, 0, 0, false);
			map.checkPoints[i] = button;
		}
		Run(extra);
	}

	public static void Level()
	{
		Camera cam = TitleScene.MainCamera();
		Obj("ScoreManager").AddComponent<ScoreManager>();

		GameObject bike = Obj("Bike");
		bike.tag = "Player";
		Motorcycle_Controller mc = bike.AddComponent<Motorcycle_Controller>();
		// The body is set 0.5 above the bike's origin, and the wheels sit 0.6 to either side at y
		// -0.2.
		mc.body = Obj("body", bike.transform, 0f, 0.5f);
		mc.body.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.6f, 1f);
		foreach (float x in new[] { -0.6f, 0.6f }) {
			GameObject wheel = Obj(x < 0 ? "rear wheel" : "front wheel", bike.transform, x, -0.2f);
			wheel.AddComponent<Rigidbody>();
			wheel.AddComponent<SphereCollider>().radius = 0.3f;
		}
		// This trigger sits 1.2 above the bike, higher than the body and wheels, and it is the
		// part that reaches a star placed at y 1.5.
		GameObject bodyTrigger = Obj("body trigger", bike.transform, 0f, 1.2f);
		bodyTrigger.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1f);
		bodyTrigger.GetComponent<BoxCollider>().isTrigger = true;
		bodyTrigger.AddComponent<BodyTrigger>();
		mc.spriteSitting = Obj("Sitting", bike.transform).AddComponent<tk2dSprite>();
		mc.passenger = GameCharacter.nurse;
		cam.gameObject.AddComponent<CameraFollow2D>().target = bike.transform;

		GameObject finish = Obj("Finish", null, FinishX, 0f);
		finish.tag = "Finish";
		// The finish trigger is 10 units tall, so the bike meets it at any height in the scene.
		finish.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 1f);
		finish.GetComponent<BoxCollider>().isTrigger = true;

		GameObject ghost = Obj("Ghost", null, 0f, 0f);
		ghost.AddComponent<ShadowMotorcycle>().trBody = Obj("ghost body", ghost.transform, 0f, 0.5f).transform;

		GameObject ui = Obj("InGameMenu", cam.transform, 0f, 0f);
		InGameMenu menu = ui.AddComponent<InGameMenu>();
		Obj("DarkBG", ui.transform);
		Obj("GUITime", ui.transform, -7f, 4.5f).AddComponent<tk2dTextMesh>();
		Obj("Target2PauseMenuWindow", ui.transform, -20f, 0f);
		menu.pauseButton = TitleScene.Button("PauseButton", ui, "PauseMenu", ui.transform, 8f, 4.5f).gameObject;
		menu.pauseMenuStartPos = Obj("PauseStart", ui.transform, 20f, 0f);
		menu.pauseMenuTargetPos = Obj("PauseTarget", ui.transform, 0f, 0f);
		menu.pauseMenuWinow = Obj("PauseWindow", ui.transform, 20f, 0f);
		string[] pauseButtons = { "ResumeGame", "Reload", "BackToLevelMap" };
		// The pause buttons are parented to the pause window, which starts at x 20, 20 units to
		// the side of PauseTarget.
		for (int i = 0; i < pauseButtons.Length; i++)
			TitleScene.Button(pauseButtons[i], ui, pauseButtons[i], menu.pauseMenuWinow.transform, 18f + 2f * i, -2f);
		menu.resultTarget = Obj("ResultTarget", ui.transform, 0f, 0f);
		menu.resultWindow = Obj("ResultWindow", ui.transform, 20f, 0f);
		menu.resultWindow.AddComponent<AudioSource>();
		TitleScene.Button("NextLevel", ui, "NextLevel", menu.resultWindow.transform, 22f, -2f);
		menu.scoreText = Obj("ScoreText", menu.resultWindow.transform, 20f, 1f).AddComponent<tk2dTextMesh>();
		menu.timeText = Obj("TimeText", menu.resultWindow.transform, 20f, 0f).AddComponent<tk2dTextMesh>();
		menu.star1 = Obj("ResultStar1", menu.resultWindow.transform, 19f, 2f, false);
		menu.star2 = Obj("ResultStar2", menu.resultWindow.transform, 20f, 2f, false);
		menu.star3 = Obj("ResultStar3", menu.resultWindow.transform, 21f, 2f, false);
		foreach (GameObject star in new[] { menu.star1, menu.star2, menu.star3 }) star.AddComponent<AudioSource>();
		// This runs after every standard object exists, so extra can look them up.
		Run(extra);
	}

	/// <summary>A star to collect, high enough that only the bike's body trigger reaches it.</summary>
	public static GameObject Star(float x)
	{
		GameObject star = Obj("Star", null, x, 1.5f);
		star.AddComponent<tk2dSprite>();
		star.AddComponent<BoxCollider>().isTrigger = true;
		star.AddComponent<AudioSource>();
		star.AddComponent<StarCollect>();
		return star;
	}

	static void Run(Action a)
	{
		// A null action is skipped.
		if (a != null) a();
	}
}
