using System;
using StandIn;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	/// <summary>
	/// Marks levels 0 to stars.Length - 1 as unlocked, with stars[i] as the star count of level i.
	/// </summary>
	static void Progress(int runningLevel, params int[] stars)
	{
		PlayerPrefs.SetInt("RunningLevel", runningLevel);
		for (int i = 0; i < stars.Length; i++) {
			PlayerPrefs.SetInt("level" + i, 1);
			PlayerPrefs.SetInt("star" + i, stars[i]);
		}
	}

	static bool[] Stars(int id)
	{
		CheckButton cb = Find<CheckButton>("CheckPoint" + id);
		return new[] { cb.star1.activeSelf, cb.star2.activeSelf, cb.star3.activeSelf };
	}

	[Fact]
	public void MapNumbersItsButtonsShowsSavedStarsPulsesTheRunningLevelAndAUnlocksTheNext()
	{
		// Running level is 2, levels 0 to 2 hold 3, 2 and 1 stars, and level 3 holds none.
		Progress(2, 3, 2, 1);
		Load(1);
		Assert.Equal(5, Find<CheckButton>("CheckPoint5").id);
		Assert.Equal(new[] { true, true, true }, Stars(0));
		Assert.Equal(new[] { true, true, false }, Stars(1));
		Assert.Equal(new[] { true, false, false }, Stars(2));
		Assert.Equal(new[] { false, false, false }, Stars(3));
		Host.Run(1f);
		// Only the running level's button pulses: it reaches 1.3 at 1 s and is back at 1 at 2 s.
		Near(1.3f, GameObject.Find("CheckPoint2").transform.localScale.x);
		Near(1f, GameObject.Find("CheckPoint1").transform.localScale.x);
		Host.Run(1f);
		Near(1f, GameObject.Find("CheckPoint2").transform.localScale.x);
		// Key A unlocks the level after the running one and advances the running level to it.
		Host.Press(KeyCode.A);
		Host.Step();
		Assert.Equal(3, PlayerPrefs.GetInt("RunningLevel"));
		Assert.False(CheckButton.IsLocked(3));
	}

	[Fact]
	public void TapsOnALockedAnOpenAndAPastTheFreeLimitLevel()
	{
		Progress(6, 3, 3, 3, 3, 3, 3, 3);
		// Relocks level 3 even though it has stars, so the tap on CheckPoint3 must be refused.
		PlayerPrefs.SetInt("level3", 0);
		Load(1);
		Tap("CheckPoint3");
		Assert.True(Host.Logged("Level is locked"));
		Assert.Equal(1, Application.loadedLevel);
		Tap("CheckPoint5");
		MessageBox box = Find<MessageBox>();
		Assert.Equal("Full Version", box.textTitle.text);
		Tap("ButtonAccept");
		// Accepting the Full Version box opens the app link with this device's id appended.
		Assert.True(Host.Logged("Application.OpenURL " + MenuHandler.velrolorAppLink + MenuHandler.thisDeviceID));
		Host.Run(1f);
		Assert.True(box == null);
		Tap("CheckPoint2");
		// Map button 2 loads scene 4, so a level's scene index is its number plus two.
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void ProgressRulesOnlyMoveForwardKeepTheBestAndLeaveLevelZeroOpen()
	{
		Assert.False(CheckButton.IsLocked(0));
		Assert.True(CheckButton.IsLocked(3));
		CheckButton.UnlockLevel(3);
		// Unlocking a lower level must not move the running level back from 3.
		CheckButton.UnlockLevel(1);
		Assert.False(CheckButton.IsLocked(3));
		Assert.Equal(3, PlayerPrefs.GetInt("RunningLevel"));
		CheckButton.LevelStar(1, 2);
		// Star counts keep the highest value given, and best times keep the lowest.
		CheckButton.LevelStar(1, 1);
		Assert.Equal(2, CheckButton.StarInLevel(1));
		CheckButton.LevelStar(1, 3);
		Assert.Equal(3, CheckButton.StarInLevel(1));
		CheckButton.SetBestTime(1, 12f);
		CheckButton.SetBestTime(1, 15f);
		Assert.Equal(12f, CheckButton.GetBestTime(1));
		CheckButton.SetBestTime(1, 10f);
		Assert.Equal(10f, CheckButton.GetBestTime(1));
	}

	[Fact]
	public void CameraStartsOnTheRunningLevelAndADragPansTheMapWithinItsBounds()
	{
		Progress(2);
		Load(1);
		Transform cam = Camera.main.transform;
		// Camera starts over checkpoint 2, at x = 2 * 4 - 14 = -6.
		Assert.Equal(new Vector3(-6f, 0f, -10f), cam.position);
		Host.Mouse(new Vector3(100, 100, 0), true);
		Host.Step();
		Host.Mouse(new Vector3(300, 100, 0), true);
		Host.Step();
		// Dragging 200 px right moves the camera 0.25 units left; the same drag upward moves it
		// 0.25 down.
		Near(-6.25f, cam.position.x);
		Host.Mouse(new Vector3(300, 300, 0), true);
		Host.Step();
		Near(-0.25f, cam.position.y);
		for (int i = 0; i < 40; i++) {
			Host.Mouse(new Vector3(500 + 200 * i, 100, 0), true);
			Host.Step();
		}
		// The clamp is the map's left edge (-20 for 40-wide art) plus half the view width, 1920 *
		// 5 / 1080 ≈ 8.89, giving about -11.11.
		Near(-20f + 1920 * 5f / 1080, cam.position.x);
		// With panning off, a drag must leave the camera where it is.
		CameraPanning.panning = false;
		Host.Mouse(new Vector3(0, 100, 0), true);
		Host.Step();
		Near(-20f + 1920 * 5f / 1080, cam.position.x);
		CameraPanning.panning = true;
		Host.Mouse(Vector3.zero, false);
		// On Android, touches drive the pan: a 40 px move left shifts the camera 0.2 right.
		Host.Platform = RuntimePlatform.Android;
		Host.Touches(new Touch(TouchPhase.Began, new Vector2(100, 100)));
		Host.Step();
		Host.Touches(new Touch(TouchPhase.Moved, new Vector2(60, 100)));
		Host.Step();
		Near(-20f + 1920 * 5f / 1080 + 0.2f, cam.position.x);
	}

	/// <summary>
	/// Builds a menu scene with two pages of ten level buttons sharing one prefab. One page sits at
	/// x 20, off view.
	/// </summary>
	static void Grid()
	{
		TitleScene.MainCamera();
		GameObject prefab = Host.Prefab(() => {
			GameObject b = TitleScene.Button("LevelButton", null, "").gameObject;
			LevelButton lb = b.AddComponent<LevelButton>();
			lb.spriteOn = TitleScene.Obj("On", b.transform).AddComponent<tk2dSlicedSprite>();
			lb.spriteOff = TitleScene.Obj("Off", b.transform).AddComponent<tk2dSlicedSprite>();
			return b;
		});
		MainMenu main = TitleScene.Obj("_ScriptManager").AddComponent<MainMenu>();
		Level11To20 second = TitleScene.Obj("Levels11To20Manager").AddComponent<Level11To20>();
		main.lockedLevelButtonPrefab = second.lockedLevelButtonPrefab = prefab;
		main.level1To10 = TitleScene.Obj("Level1To10");
		main.level11To20 = second.level11To20 = TitleScene.Obj("Level11To20");
		main.outSideCameraViewLeft = TitleScene.Obj("OutsideLeft", null, -20f);
		main.outSideCameraViewRight = second.outSideCameraViewRight = TitleScene.Obj("OutsideRight", null, 20f);
		main.levels = second.levels = new int[10];
	}

	[Fact]
	public void LevelGridLaysOutButtonsFiveToARowOpensTheFirstAndSwapsPages()
	{
		Host.SetScenes(TitleScene.BuildScenes(Grid, Scenes.Level));
		Load(1);
		MainMenu main = Find<MainMenu>();
		LevelButton[] first = main.level1To10.GetComponentsInChildren<LevelButton>();
		Assert.Equal(10, first.Length);
		// View width ≈ 8.89, gapX ≈ 3.56, gapY ≈ 3.11. Button 6 is row 1, column 1 of a five-wide
		// grid, so its x is 1.5 gaps from the left edge. Its y is one gapY below row 0.
		float width = 1920 * 5f / 1080, gapX = width * 2 / 5, gapY = width * 0.7f / 2;
		Near(-width + 1.5f * gapX, first[6].transform.position.x);
		Near(-1.5f + 5 - 0.7f - gapY, first[6].transform.position.y);
		// With no progress only the first button shows as open.
		Assert.True(first[0].spriteOn.gameObject.activeSelf && !first[0].spriteOff.gameObject.activeSelf);
		Assert.True(!first[1].spriteOn.gameObject.activeSelf && first[1].spriteOff.gameObject.activeSelf);
		Assert.Equal(20f, main.level11To20.transform.position.x);
		LevelButton[] second = main.level11To20.GetComponentsInChildren<LevelButton>();
		Assert.Equal(10, second.Length);
		Assert.False(second[0].spriteOn.gameObject.activeSelf);
		main.gameObject.SendMessage("Last11To20Level");
		// Swapping pages shifts both pages by 20 units.
		Assert.Equal(new[] { -20f, 0f }, new[] { main.level1To10.transform.position.x, main.level11To20.transform.position.x });
		main.gameObject.SendMessage("First1To10Level");
		Assert.Equal(new[] { 0f, 20f }, new[] { main.level1To10.transform.position.x, main.level11To20.transform.position.x });
		first[0].messageSend.SimulateClick();
		Host.Step();
		Assert.Equal(2, Application.loadedLevel);

		Load(1);
		Find<MainMenu>().gameObject.SendMessage("BackToTitleScreen");
		Assert.Equal(0, Application.loadedLevel);
		PlayerPrefs.SetInt("RunningLevel", 4);
		Load(1);
		Find<MainMenu>().gameObject.SendMessage("ResetGame");
		Assert.Equal(0, Application.loadedLevel);
		// ResetGame clears the running level before returning to the title scene.
		Assert.Equal(0, PlayerPrefs.GetInt("RunningLevel"));
	}
}
