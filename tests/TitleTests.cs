/*
 * Checks the title scene: the intro of rickshaw, title breakdown and buttons, Play loading the
 * tutorial or the level map, the option panel and its sound setting, music that lasts across
 * loads, leaderboard and more-apps calls, and navigation between scenes. Calls to outside services
 * are checked through lines written to Host.log.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void IntroMovesTheRickshawThenBreaksDownTheTitleAndSlidesTheButtonsIn()
	{
		Load(0);
		// At 1.25 s the rickshaw is near x -4 at full scale, and the fade and title objects are
		// gone.
		Host.Run(1.25f);
		Near(-4f, Pos("Rickshaw").x, 0.1f);
		Near(1f, GameObject.Find("Rickshaw").transform.localScale.x);
		Assert.Null(GameObject.Find("BGFade"));
		Assert.Null(GameObject.Find("Title"));
		Host.Run(0.4f);
		// By 1.65 s the seven sprites stand one unit apart, from x -3 to x 3.
		for (int i = 1; i <= 7; i++) Near(i - 4f, Pos("Sprite" + i).x, 0.1f);
		Host.Run(1f);
		Near(6.889f, Pos("Play").x);
		// MoreGames is expected three steps of 0.49 to the left of Play.
		Near(6.889f - 3 * 0.49f, Pos("MoreGames").x);
		Assert.True(Host.Logged("Google Analytics: screen Title"));
	}

	[Fact]
	public void PlayLoadsTheTutorialUntilItIsFinishedThenTheLevelMap()
	{
		Load(0);
		Tap("Play");
		// Until the tutorial is finished, Play loads scene 27. After one ride through it, Play
		// loads the level map instead.
		Assert.Equal(27, Application.loadedLevel);
		Ride();
		Load(0);
		Tap("Play");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void OptionOpensTheSoundPanelAndEachSoundButtonSetsTheSettingOnlyOnChangeAndClosesIt()
	{
		Load(0);
		ButtonSelection bs = Find<ButtonSelection>();
		Tap("Option");
		Assert.True(bs.darkBG.activeSelf && bs.subMenuBG.activeSelf && bs.soundOn.activeSelf && bs.soundOff.activeSelf && bs.optionText.activeSelf);
		Assert.False(bs.buttons.activeSelf);
		Host.Run(0.4f);
		Near(1f, bs.subMenuBG.transform.localScale.x);
		Near(1f, bs.soundOn.transform.localScale.x);
		Tap("SoundOff");
		Assert.False(MenuHandler.soundEnabled);
		Assert.False(bs.darkBG.activeSelf || bs.subMenuBG.activeSelf || bs.soundOn.activeSelf || bs.soundOff.activeSelf || bs.optionText.activeSelf);
		Assert.True(bs.buttons.activeSelf);
		Near(0.1f, bs.subMenuBG.transform.localScale.x);
		// On closing, the panel's scale goes back to its starting values, 0.1 for the background
		// and 2 for the sound button.
		Near(2f, bs.soundOff.transform.localScale.x);
		Tap("Option");
		// Choosing the setting that is already active leaves it unchanged.
		Tap("SoundOff");
		Assert.False(MenuHandler.soundEnabled);
		Tap("Option");
		Tap("SoundOn");
		Assert.True(MenuHandler.soundEnabled);
	}

	[Fact]
	public void MusicFollowsTheSavedSoundSettingAndKeepsPlayingAcrossLoads()
	{
		Load(0);
		AudioSource music = Find<AudioSource>("MusicPlayer");
		Assert.True(music.isPlaying);
		Tap("Option");
		Tap("SoundOff");
		Assert.False(music.isPlaying);
		Tap("Option");
		Tap("SoundOn");
		Assert.True(music.isPlaying);
		Load(1);
		Assert.True(music != null && music.isPlaying);
		// The sound is turned off while in the level map, and the title scene must keep that saved
		// setting when it loads.
		MenuHandler.instance.SoundToggled();
		Load(0);
		Assert.False(MenuHandler.soundEnabled);
		Assert.False(MusicPlayer.instance.audio.isPlaying);
		// Coming back to the title must not create a second music player.
		Assert.Single(Object.FindObjectsOfType(typeof(MusicPlayer)));
	}

	[Fact]
	public void LeaderBoardShowsTheBoardAndMoreGamesShowMoreApps()
	{
		Load(0);
		Tap("LeaderBoard");
		Assert.True(Host.Logged("Google Play Games: leaderboard"));
		Tap("MoreGames");
		GameObject.Find("BreakDownSprite").SendMessage("ShowMoreApps");
		// Tapping MoreGames and sending ShowMoreApps each log one more-apps request.
		Assert.Equal(2, Host.log.Count(l => l.StartsWith("Chartboost: more apps")));
	}

	[Fact]
	public void StartMenuOpensTheMapAndTheBackKeyLoadsItsScene()
	{
		// Because extra runs again when the level map loads, the same action adds the back handler
		// in scene 1 and the start menu in scene 2.
		Scenes.extra = () => {
			GameObject go = TitleScene.Obj("Navigation");
			if (Application.loadedLevel == 1) go.AddComponent<MobileBackHandler>().levelIndexToBack = 0;
			else {
				go.AddComponent<StartMenu>();
				TitleScene.Button("Levels", go, "LevelSelectionMenu");
			}
		};
		Load(2);
		Tap("Levels");
		Assert.Equal(1, Application.loadedLevel);
		Host.Press(KeyCode.Escape);
		// The back key is acted on only after a frame.
		Host.Step();
		Assert.Equal(0, Application.loadedLevel);
	}
}
