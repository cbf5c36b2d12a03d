using System;
using StandIn;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static InGameMenu Menu { get { return Find<InGameMenu>(); } }
	static ScoreManager Score { get { return Find<ScoreManager>(); } }

	/// <summary>
	/// Steps one frame so the level instruction exists, then taps Okay. Controls are handed to the
	/// player only after that tap.
	/// </summary>
	static void Start()
	{
		Host.Step();
		Tap("Okay");
	}

	[Fact]
	public void LevelStartsWithThePassengersInstructionAndOkayHandsOverTheControls()
	{
		Load(2);
		Host.Step();
		LevelInstruction instruction = Find<LevelInstruction>();
		Assert.Equal("Patients in hospital\n are in critical\n condition. Please\n take me there.", instruction.txtMessage.text);
		Assert.Equal("nurse", instruction.spriteCharacter.spriteName);
		Assert.Equal("nurse", Find<Motorcycle_Controller>().spriteSitting.spriteName);
		Assert.False(Menu.pauseButton.activeSelf);
		// The arrow is held before Okay is tapped, so the bike must still sit at x 0 after 0.2 s.
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.2f);
		Assert.Equal(0f, Pos("Bike").x);
		Tap("Okay");
		Assert.True(instruction == null);
		Assert.True(Menu.pauseButton.activeSelf);
		Host.Run(0.2f);
		Assert.True(Pos("Bike").x > 0.5f);
	}

	[Fact]
	public void RightArrowDrivesTheBikeStartsTheClockAndTheCameraFollows()
	{
		Load(2);
		Start();
		Host.Run(0.5f);
		// The clock stays at zero while the bike has not been driven.
		Assert.Equal(0f, Score.totalTime);
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		Host.Release(KeyCode.RightArrow);
		// The expected speed is about 5 units per second: 0.5 s of driving gives about 2.5, and
		// 0.2 s of reversing takes about 1 unit back.
		Near(2.5f, Pos("Bike").x, 0.15f);
		Near(0.5f, Score.totalTime, 0.05f);
		Assert.Equal("Time : " + Math.Round(Score.totalTime, 2), Find<tk2dTextMesh>("GUITime").text);
		Assert.Equal(Pos("Bike").x, Camera.main.transform.position.x);
		Host.Press(KeyCode.LeftArrow);
		Host.Run(0.2f);
		Near(1.5f, Pos("Bike").x, 0.15f);
	}

	[Fact]
	public void StarsSpinAndABikePartCollectsThemForTenPointsTheNextClipAndAnEffect()
	{
		// Two stars worth 10 points each, so collecting both gives a score of 20.
		Scenes.extra = () => { Scenes.Star(2f); Scenes.Star(3f); };
		Load(2);
		float z = GameObject.Find("Star").transform.eulerAngles.z;
		Host.Run(0.2f);
		// Stars spin at 180 degrees per second, so 0.2 s turns them by -36 degrees.
		Near(z - 36f, GameObject.Find("Star").transform.eulerAngles.z, 1f);
		Tap("Okay");
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		Assert.Equal(20, Motorcycle_Controller.score);
		Assert.Null(GameObject.Find("Star"));
		// Each collected star plays the next clip in turn: star1, then star2.
		Assert.True(Host.Logged("one shot star1") && Host.Logged("one shot star2"));
		Assert.NotNull(GameObject.Find("EffectStarCollect(Clone)"));
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("EffectStarCollect(Clone)"));
	}

	[Fact]
	public void FinishScoresTheRunShowsTheResultAndSavesProgress()
	{
		Load(0);
		Load(2);
		Ride();
		Assert.True(BodyTrigger.finish);
		float time = Score.totalTime;
		Near(1.05f, time, 0.05f);
		// Worked example: a time of 1.05 s gives (20 - 1.05) * 1000 + 100 = 19050.
		Assert.Equal((20 - time) * 1000 + 100, Score.totalScore);
		Assert.Equal(3, Score.starCount);
		Assert.Equal((int)Score.totalScore, PlayerPrefs.GetInt("TotalAllScore"));
		Assert.True(Host.Logged("Google Play Games: score " + (int)Score.totalScore));
		Assert.Equal("Score : " + Math.Round(Score.totalScore, 0), Menu.scoreText.text);
		Assert.Equal("Best Time : " + Math.Round(time, 2), Menu.timeText.text);
		Host.Run(2.5f);
		Near(Menu.resultTarget.transform.position.x, Menu.resultWindow.transform.position.x);
		Assert.True(Menu.star3.activeSelf);
		Near(1f, Menu.star3.transform.localScale.x);
		Assert.True(Host.Logged("Audio ResultStar3: play"));
		Assert.Equal(1, PlayerPrefs.GetInt("RunningLevel"));
		Assert.False(CheckButton.IsLocked(1));
		Assert.Equal(3, CheckButton.StarInLevel(0));
		Assert.Equal(time, CheckButton.GetBestTime(0));
	}

	[Fact]
	public void ScoreAddsTheTimeBonusOnlyUnderTheLevelsMaxTimeAndStarsFollowItsLimits()
	{
		// Each row holds the star score, run time, expected total score and expected star count.
		// Level 24 has maxTime 32, maxScore 8000 and avgScore 7500.
		float[][] cases = {
			new float[] { 0, 24f, 9200, 3 },
			new float[] { 0, 25.5f, 7700, 2 },
			new float[] { 30, 33f, 1500, 1 },
		};
		// Rows 1 and 2 are under maxTime. 9200 is at least 8000, so it earns 3 stars; 7700 lies
		// between 7500 and 8000, so it earns 2. Row 3 is 33 s, over maxTime, so it earns no time
		// bonus; its 1500 is below avgScore and earns 1 star.
		foreach (float[] c in cases) {
			Load(24);
			Assert.Equal(new[] { 32f, 8000f, 7500f }, new[] { Score.maxTime, Score.maxScore, Score.avgScore });
			Motorcycle_Controller.score = (int)c[0];
			Score.totalTime = c[1];
			BodyTrigger.finish = true;
			// One frame lets the score manager react to the finish flag.
			Host.Step();
			Assert.Equal(c[2], Score.totalScore);
			Assert.Equal((int)c[3], Score.starCount);
		}
	}

	[Fact]
	public void AFinishedRunCountsAnAdEventSoTheResultScreenShowsItsAds()
	{
		Load(2);
		Ride();
		Assert.Equal(1, AdHandler.AdEventCompleted);
		// The ad counter is saved as a string under this key as well as held in memory.
		Assert.Equal("1", MatchConfig.PlayerPrefLoad("_AdEventCompleted_"));
		Host.Run(1.5f);
		Assert.True(Host.Logged("AdColony: video"));
		Assert.True(MenuHandler.showingVideoAd);
	}

	[Fact]
	public void PauseFreezesTheBikeAndTheClockAndResumeSlidesTheWindowBack()
	{
		Load(2);
		Start();
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.2f);
		Tap("PauseButton");
		// Pause disables the controller and makes both wheels kinematic. Position and clock must
		// then stay fixed while time runs.
		Assert.False(Find<Motorcycle_Controller>().enabled);
		Assert.True(Find<Rigidbody>("rear wheel").isKinematic && Find<Rigidbody>("front wheel").isKinematic);
		Assert.False(Menu.pauseButton.activeSelf);
		float x = Pos("Bike").x, time = Score.totalTime;
		Host.Run(0.5f);
		Assert.Equal(x, Pos("Bike").x);
		Assert.Equal(time, Score.totalTime);
		Near(Pos("PauseTarget").x, Pos("PauseWindow").x, 0.15f);
		Tap("ResumeGame");
		Host.Run(0.5f);
		Assert.True(Find<Motorcycle_Controller>().enabled);
		Assert.False(Find<Rigidbody>("rear wheel").isKinematic);
		Assert.True(Menu.pauseButton.activeSelf);
		Near(Pos("PauseStart").x, Pos("PauseWindow").x);
		Assert.True(Pos("Bike").x > x + 1f);
	}

	[Fact]
	public void ReloadBackAndNextLevelLoadTheirScenes()
	{
		Load(3);
		Start();
		Tap("PauseButton");
		Tap("Reload");
		// One load comes from Load(3) and one from Reload, so Reload reopens the same scene.
		Assert.Equal(2, Host.log.FindAll(l => l == "Loaded level 3 Level2").Count);
		Start();
		Tap("PauseButton");
		Tap("BackToLevelMap");
		Assert.Equal(1, Application.loadedLevel);
		Load(3);
		// Next level is still locked, so NextLevel leaves the scene unchanged until
		// UnlockLevel(2).
		Tap("NextLevel");
		Assert.Equal(3, Application.loadedLevel);
		CheckButton.UnlockLevel(2);
		Tap("NextLevel");
		Assert.Equal(4, Application.loadedLevel);
		Load(6);
		Tap("NextLevel");
		// Scene 6 is past the free limit, so NextLevel shows the Full Version box instead of
		// loading.
		Assert.Equal("Full Version", Find<MessageBox>().textTitle.text);
		Load(26);
		Tap("NextLevel");
		Assert.Equal(1, Application.loadedLevel);
		Load(27);
		Tap("NextLevel");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void TutorialHintShowsOnceOverTheBikeSlowsTimeAndHidesAtTheFinish()
	{
		Scenes.extra = () => {
			GameObject hint = TitleScene.Obj("Hint", null, 2f, 0.5f);
			hint.AddComponent<BoxCollider>().isTrigger = true;
			TutorialHandler th = hint.AddComponent<TutorialHandler>();
			th.goImage = TitleScene.Obj("HintImage", hint.transform, 2f, 3f);
			th.textInfo = TitleScene.Obj("HintText", hint.transform, 2f, 2f).AddComponent<tk2dTextMesh>();
		};
		Load(27);
		Start();
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.8f);
		// The hint slows time to 0.3 and hides the pause button. Its trigger collider is disabled
		// so it shows only once.
		Assert.Equal(0.3f, Time.timeScale);
		Assert.False(Menu.pauseButton.activeSelf);
		Assert.True(GameObject.Find("HintImage") != null && TutorialHandler.actionPending);
		Assert.False(Find<BoxCollider>("Hint").enabled);
		Near(Pos("body").x, Pos("HintText").x);
		Near(Pos("body").y + 2f, Pos("HintText").y);
		Host.Run(4f);
		Assert.True(BodyTrigger.finish);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Menu.pauseButton.activeSelf);
		Assert.Null(GameObject.Find("Hint"));
	}

	[Fact]
	public void TheLastRunReplaysAsAGhostOnTheNextRunOfTheSameLevel()
	{
		Load(2);
		Assert.Null(GameObject.Find("Ghost"));
		Ride();
		// A run of about one second records 10 to 12 ghost positions.
		Assert.InRange(Motorcycle_Controller.listShadowPos.Count, 10, 12);
		Load(2);
		Near(0f, Pos("Ghost").x, 0.1f);
		Start();
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.55f);
		Near(Pos("Bike").x, Pos("Ghost").x, 0.6f);
		Assert.True(Pos("Ghost").x > 2f);
		Load(3);
		// The ghost appears only on a replay of the same level.
		Assert.Null(GameObject.Find("Ghost"));
	}
}
