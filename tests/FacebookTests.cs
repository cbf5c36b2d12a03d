using System.Linq;
using Facebook;
using StandIn;
using UnityEngine;
using Xunit;

public class FacebookTests : GameTest
{
	const string Me = "/v2.0/me?fields=id,first_name,friends.fields(name,id)";

	static void Answer(string request)
	{
		Host.FacebookAnswers[Me] = "{\"id\":\"1000\",\"first_name\":\"Ann\",\"friends\":{\"data\":[{\"name\":\"Bo\",\"id\":\"2\"}]}}";
		Host.FacebookAnswers[request] = "{\"id\":\"555_1000\",\"from\":{\"name\":\"Bo\",\"id\":\"2\"},\"data\":\"challenge:3\"}";
	}

	static Receiver Target() { return new GameObject("Target").AddComponent<Receiver>(); }

	[Fact]
	public void OneFbHandlerSurvivesLoadsSignsInFetchesTheProfileHandlesTheDeepLinkThenCallsBack()
	{
		Answer("/555");
		Host.FacebookDeepLink = "https://example.invalid/?request_ids=555%2C1000";
		Load(0);
		FbHandler fb = FbHandler.instance;
		Assert.NotNull(Find<GoogleAnalyticsV3>());
		Load(0);
		Assert.Single(Object.FindObjectsOfType(typeof(FbHandler)));
		Assert.Single(Object.FindObjectsOfType(typeof(GoogleAnalyticsV3)));
		Assert.Same(fb, FbHandler.instance);
		Receiver r = Target();
		fb.LogIn(r.gameObject, "Yes");
		Host.Run(0.1f);
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("Ann", FbHandler.username);
		Assert.True(Host.Logged("FB.API GET /555") && Host.Logged("FB.API DELETE /555_1000"));
		Assert.Equal(1, r.yes);
		fb.LogIn(r.gameObject, "Yes");
		Assert.Equal(2, r.yes);
	}

	[Fact]
	public void ARefusedSignInShowsTheFailedBoxWhoseFacebookButtonRetriesAndReachesTheTarget()
	{
		Answer("/555");
		Host.FacebookRefuses = true;
		Load(0);
		Receiver r = Target();
		FbHandler.instance.LogIn(r.gameObject, "Yes");
		Host.Step();
		MessageBox box = Find<MessageBox>();
		Assert.Equal("Failed", box.textTitle.text);
		Assert.Equal("FbLoginButton(Clone)", box.buttonAccept.name);
		Host.FacebookRefuses = false;
		Host.Step();
		box.buttonAccept.SimulateClick();
		Host.Step();
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(1, r.yes);
		Host.Run(1f);
		Assert.True(box == null);
	}

	[Fact]
	public void AFailedProfileFetchIsRetriedOnceThenSignsOut()
	{
		Load(0);
		FbHandler.instance.LogIn(Target().gameObject, "Yes");
		Host.Run(0.1f);
		Assert.Equal(2, Host.log.Count(l => l == "FB.API GET " + Me + ": error"));
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void PendingRequestsAreFetchedAndDeletedAndAScreenshotIsSharedAtTheEndOfTheFrame()
	{
		Answer("/777");
		Host.FacebookAnswers["/me/apprequests"] = "{\"data\":[{\"id\":\"777%2C1000\"}]}";
		Load(0);
		FbHandler.instance.CheckAppRequests();
		Host.Run(0.1f);
		Assert.True(Host.Logged("FB.API GET /777") && Host.Logged("FB.API DELETE /555_1000"));
		FbHandler.instance.FbScreenshot("Hello");
		Assert.False(Host.Logged("FB.Feed"));
		Host.Step();
		Assert.Contains(Host.log, l => l.StartsWith("FB.Feed") && l.EndsWith("\"Hello\""));
	}

	[Fact]
	public void GooglePlaySignsInAtStartReportsScoresThenShowsTheBoardAndSignsOut()
	{
		Load(0);
		Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
		Assert.True(Social.localUser.authenticated);
		GooglePlayHelper.OnAddScoreToLeaderBorad(1234);
		Assert.True(Host.Logged("score 1234 to YOUR_LEADERBOARD_ID"));
		Assert.True(Host.Logged("Google Play Games: leaderboard [YOUR_LEADERBOARD_ID, 1234]"));
		GooglePlayHelper.OnLogOut();
		GooglePlayHelper.OnAddScoreToLeaderBorad(99);
		Assert.False(Host.Logged("score 99"));
	}

	[Fact]
	public void ScreenInfoLogsEachLoadedSceneAsAScreenView()
	{
		Scenes.extra = () => TitleScene.Obj("ScreenInfo").AddComponent<ScreenInfo>();
		Load(0);
		Load(2);
		Assert.True(Host.Logged("Google Analytics: screen Level1"));
	}

	[Fact]
	public void AfterAWinTheReviewPromptComesFirstThenTheChallengeSharesTheLevel()
	{
		Load(0);
		Load(2);
		Ride();
		Host.Run(3.5f);
		Assert.Equal("Rate Us", Find<MessageBox>().textTitle.text);
		Find<MessageBox>().buttonAccept.SimulateClick();
		Assert.True(MenuHandler.ReviewCompleted);
		Assert.True(Host.Logged("Application.OpenURL YOUR_STORE_PAGE_LINK"));
		Load(2);
		Ride();
		Host.Run(3.5f);
		MessageBox challenge = Find<MessageBox>();
		Assert.Equal("Challenge Now", challenge.textTitle.text);
		challenge.buttonAccept.SimulateClick();
		Host.Step();
		Assert.Contains(Host.log, l => l.StartsWith("FB.Feed") && l.Contains("I finished level 1."));
	}
}
