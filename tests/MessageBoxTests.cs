/*
 * Checks the message box end to end: its scaling, message wrapping, button routing and sound when
 * shown, how it slides away and is destroyed or kept, the Facebook button swap and item animation,
 * and how open boxes stack and block taps on the level map behind them. Each scene test loads the
 * level map with Load(1), and a Receiver counts the Yes and No messages that buttons send to it.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class MessageBoxTests : GameTest
{
	/// <summary>
	/// Gives a fresh GameObject holding a Receiver, so a test can count the Yes and No calls routed
	/// to it.
	/// </summary>
	static Receiver Target() { return new GameObject("Target").AddComponent<Receiver>(); }

	[Fact]
	public void ShowMessageBoxScalesWrapsLabelsRoutesAndPlaysItsSound()
	{
		Load(1);
		// The expected scale of 2 below holds for this orthographic size of 10.
		Camera.main.orthographicSize = 10f;
		Receiver r = Target();
		MessageBox mb = MessageBox.ShowMessageBox(MessageBoxEvent.Success, "Well done", "You have finished the free levels of this game today", "GO", r.gameObject, "Yes", "No");
		Assert.Equal(2f, mb.transform.localScale.x);
		// The line breaks before the word that would pass the width and keeps its leading space,
		// so the second line starts with " levels".
		Assert.Equal("You have finished the free\n levels of this game today", mb.textMessage.text);
		Assert.Equal("GO", mb.buttonAccept.GetComponentInChildren<tk2dTextMesh>().text);
		Assert.True(Host.Logged("one shot success"));
		mb.buttonAccept.SimulateClick();
		mb.buttonCancel.SimulateClick();
		Assert.Equal(new[] { 1, 1 }, new[] { r.yes, r.no });
		// With sound turned off, the Failed box below must not log its one-shot sound.
		MenuHandler.soundEnabled = false;
		MessageBox pic = MessageBox.ShowMessageBox(MessageBoxEvent.Failed, "T", "M", "", null, "", "", new Texture2D(4, 4, TextureFormat.RGB24, false));
		Assert.False(Host.Logged("one shot fail"));
		Assert.True(pic.spritePic.gameObject.activeSelf);
		// With a picture, the message text sits 0.28 below the box, and the buttons sit 1 unit
		// lower than in the box without a picture.
		Near(pic.transform.position.y - 0.28f, pic.textMessage.transform.position.y);
		Near(mb.buttonAccept.transform.position.y - 1f, pic.buttonAccept.transform.position.y);
	}

	[Fact]
	public void ButtonsCloseTheBoxUnlessBothATargetAndAMethodAreGiven()
	{
		Load(1);
		GameObject t = Target().gameObject;
		// Each row holds the target, the accept method, the cancel method, and whether accept and
		// cancel are expected to reach the target. A button is routed to the target only when both
		// the target and its own method name are given. Otherwise it sends "Cancelled" to the box
		// itself.
		object[][] cases = {
			new object[] { null, "Yes", "No", false, false },
			new object[] { t, "", "", false, false },
			new object[] { t, "Yes", "", true, false },
			new object[] { t, "", "No", false, true },
		};
		foreach (object[] c in cases) {
			MessageBox mb = MessageBox.ShowMessageBox(MessageBoxEvent.None, "T", "M", "", (GameObject)c[0], (string)c[1], (string)c[2]);
			Assert.Equal((bool)c[3] ? "Yes" : "Cancelled", mb.buttonAccept.SendMessageOnClickMethodName);
			Assert.Equal((bool)c[3] ? t : mb.gameObject, mb.buttonAccept.sendMessageTarget);
			Assert.Equal((bool)c[4] ? "No" : "Cancelled", mb.buttonCancel.SendMessageOnClickMethodName);
			Assert.Equal((bool)c[4] ? t : mb.gameObject, mb.buttonCancel.sendMessageTarget);
		}
	}

	[Fact]
	public void GetLinedMsgWrapsGreedilyByWordsAndKeepsALongWordOnItsOwnLine()
	{
		// A message that already fits is returned unchanged.
		Assert.Equal("short one", MessageBox.GetLinedMsg("short one", 10));
		Assert.Equal("aaa bbb\n ccc", MessageBox.GetLinedMsg("aaa bbb ccc", 7));
		// "verylongword" is longer than 5 but still gets a line of its own, and it is never split.
		Assert.Equal("a\n verylongword\n b", MessageBox.GetLinedMsg("a verylongword b", 5));
		// The count restarts after an existing newline, so "cd ef" is 5 characters and fits
		// without a new break.
		Assert.Equal("ab\ncd ef", MessageBox.GetLinedMsg("ab\ncd ef", 5));
	}

	[Fact]
	public void CancelledSlidesTheBoxAwayThenDestroysItOrOnlyDeactivatesIt()
	{
		Load(1);
		MessageBox mb = MessageBox.ShowMessageBox(MessageBoxEvent.None, "T", "M");
		mb.buttonCancel.SimulateClick();
		// The buttons stop taking clicks as soon as the box starts closing.
		Assert.False(mb.buttonAccept.collider.enabled);
		// The title and message tweens are only seen as running after one frame.
		Host.Step();
		Assert.True(LeanTween.isTweening(mb.textTitle.gameObject) && LeanTween.isTweening(mb.textMessage.gameObject));
		Host.Run(1f);
		Assert.True(mb == null);

		MessageBox kept = MessageBox.ShowMessageBox(MessageBoxEvent.None, "T", "M");
		// With bDisableDuringDestroy set, the box is deactivated instead of destroyed.
		kept.bDisableDuringDestroy = true;
		kept.Cancelled();
		// The box rises to y 2 at 0.2 s, is down at -7.5 by 0.42 s, and is inactive by 0.46 s.
		Host.Run(0.2f);
		Near(2f, kept.transform.position.y);
		Host.Run(0.22f);
		Near(-7.5f, kept.transform.position.y);
		Host.Run(0.04f);
		Assert.False(kept == null || kept.gameObject.activeSelf);
		// Turning the box back on puts it back at y 0 with its colliders on again.
		kept.gameObject.SetActive(true);
		Assert.Equal(0f, kept.transform.position.y);
		Assert.True(kept.buttonAccept.collider.enabled);
	}

	[Fact]
	public void FacebookButtonKeepsTheRoutingAnimateItemsSlidesInAndHideAllButtonsHidesThem()
	{
		Load(1);
		Receiver r = Target();
		MessageBox mb = MessageBox.ShowMessageBox(MessageBoxEvent.None, "T", "M", "OK", r.gameObject, "Yes");
		Vector3 title = mb.textTitle.transform.position;
		mb.SetFbLoginButton();
		// The new button only replaces ButtonAccept after a frame.
		Host.Step();
		Assert.Equal("FbLoginButton(Clone)", mb.buttonAccept.name);
		Assert.Null(GameObject.Find("ButtonAccept"));
		// The Facebook button keeps the Yes routing to the target.
		mb.buttonAccept.SimulateClick();
		Assert.Equal(1, r.yes);
		mb.AnimateItems();
		// AnimateItems first puts the title at y 10 and then slides it back to its first position
		// within 0.6 s.
		Near(10f, mb.textTitle.transform.position.y);
		Host.Run(0.6f);
		Near(title.y, mb.textTitle.transform.position.y);
		mb.HideAllButtons();
		Assert.False(mb.buttonAccept.gameObject.activeSelf || mb.buttonCancel.gameObject.activeSelf);
	}

	[Fact]
	public void AnOpenBoxBlocksTapsBehindItBoxesStackAndClosingFreesBoth()
	{
		PlayerPrefs.SetInt("RunningLevel", 1);
		Load(1);
		new GameObject("Round").AddComponent<SphereCollider>().gameObject.AddComponent<tk2dUIItem>();
		MessageBox first = MessageBox.ShowMessageBox(MessageBoxEvent.None, "T", "M");
		// While a box is open, tapping a checkpoint loads nothing, so the level map stays loaded.
		Tap("CheckPoint0");
		Assert.Equal(1, Application.loadedLevel);
		MessageBox second = MessageBox.ShowMessageBox(MessageBoxEvent.None, "T", "M");
		// Each new box sits one unit nearer the camera on z, and listPopupZs records the z of each
		// open box.
		Assert.Equal(new[] { -5f, -6f }, new[] { first.transform.position.z, second.transform.position.z });
		// Only the top box takes clicks, so the first box's button is off while the second box is
		// open.
		Assert.False(first.buttonAccept.collider.enabled);
		second.buttonAccept.SimulateClick();
		Host.Run(1f);
		Assert.Equal(new[] { -5 }, MessageBox.listPopupZs);
		Assert.True(first.buttonAccept.collider.enabled);
		PopupMenu popup = first.GetComponent<PopupMenu>();
		// An item in listItemCanBeClicked stays clickable when the box comes back, while
		// CheckPoint0 is blocked again.
		popup.listItemCanBeClicked.Add(Find<BoxCollider>("CheckPoint1"));
		// Disable waits 0.5 s before it deactivates the box, which is checked at 0.4 s and at 0.6
		// s.
		popup.Disable(0.5f);
		Host.Run(0.4f);
		Assert.True(first.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.False(first.gameObject.activeSelf);
		Assert.Empty(MessageBox.listPopupZs);
		Assert.True(Find<BoxCollider>("CheckPoint0").enabled);
		first.gameObject.SetActive(true);
		Assert.False(Find<BoxCollider>("CheckPoint0").enabled);
		Assert.True(Find<BoxCollider>("CheckPoint1").enabled);
	}
}
