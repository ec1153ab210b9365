/*
 * Checks moves between scenes by calling the scripts' buttons or setting their statics, then
 * running frames until Application.loadedLevel or loadedLevelName reaches the expected scene. As
 * the back-navigation cases show, levels 1 and 4 are the loading scenes for portrait and
 * landscape, reached on the way to level 0, level 2 or a downloaded scene such as Forest.
 * Downloads go to the Host's shop server, so RunUntil is used wherever a bundle must arrive. Some
 * cases also check what the scripts leave in their statics once they arrive.
 */
using System;
using UnityEngine;
using Vuforia;
using Xunit;

// Loading scenes, lock, back navigation, the web page scene, the product page and the welcome swipe.
public class NavigationTests : Host
{
	[Fact]
	public void OutsideSceneIsDownloadedRecordedAndLoaded ()
	{
		// Loading an outside scene must go through level 1 and record its URL and name in
		// BackComtroller's info before the download completes.
		Make("Outside").AddComponent<LoadingAsyForOutside>().LoadScene("Forest");
		Frames(2);
		Assert.True(WelcomeScene.IsNeedEnterTuiJian);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(Forest, BackComtroller.mDownloadSceneInfo.downloadSceneURL);
		Assert.Equal("Forest", BackComtroller.mDownloadSceneInfo.downloadSceneName);
		RunUntil(() => Application.loadedLevelName == "Forest");
		// Once Forest is loaded, both of LoadingAsy's statics must be cleared; ?? passes the
		// assert only when both are null.
		Assert.Null(LoadingAsy.LoadSceneName ?? LoadingAsy.DownLoadURL);
	}

	/// <summary>
	/// No name falls back to LevelIndex 5; a name with no URL, or a URL that gives no bundle, must
	/// end at level 0.
	/// </summary>
	[Theory]
	[InlineData(null, null, 5)]
	[InlineData("Forest", null, 0)]
	[InlineData("Forest", "http://assets.example/None", 0)]
	public void LoadingWithoutURLOrBundleLoadsLevelIndex (string name, string url, int level)
	{
		LoadingAsy.LoadSceneName = name;
		LoadingAsy.DownLoadURL = url;
		LoadingAsy.LevelIndex = 5;
		Load(1);
		RunUntil(() => Application.loadedLevel == level);
		// Any NullReference text in the log fails the case, even if the level is right.
		Assert.DoesNotContain(log, l => l.Contains("NullReference"));
	}

	[Fact]
	public void HorizontalLoadingFromTheRayAndTheButton ()
	{
		Load(2);
		MainCamera();
		Box("Door", 0, 0);
		RayScriptToEnterNewScene ray = Make("Ray").AddComponent<RayScriptToEnterNewScene>();
		ray.TargetObjName = "Door";
		ray.DownLoadSceneName = "Forest";
		ray.MainCamera = Camera.main;
		Frames(1);
		// A click at screen (0,0) hits the Door box through the stub ray, which must go through
		// the landscape loading level 4.
		Input.SetMouse(true, new Vector3(), 0, 0);
		Frames(1);
		Input.SetMouse(false, new Vector3(), 0, 0);
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(Forest, LoadingHorizontal.DownLoadURL);
		RunUntil(() => Application.loadedLevelName == "Forest");

		BtnClick button = Make("Button").AddComponent<BtnClick>();
		button.DownLoadSceneName = "Forest";
		button.DownLoadSceneHorizontal();
		Frames(1);
		Assert.Equal(4, Application.loadedLevel);
		RunUntil(() => Application.loadedLevelName == "Forest");
		// A URL that gives no bundle must send the landscape loading scene back to level 2, and
		// with neither name nor URL it must already be at level 2 after Load's two frames.
		LoadingHorizontal.DownLoadURL = "http://assets.example/None";
		Load(4);
		RunUntil(() => Application.loadedLevel == 2);
		LoadingHorizontal.LevelName = null;
		LoadingHorizontal.DownLoadURL = null;
		Load(4);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void LockButtonEntersTheLockSceneFromScanAndGoesBackElsewhere ()
	{
		Load(2);
		// The extra fields give the lock scene's URL and name; mBuyURL being set shows the
		// metadata has been handled.
		Recognise(Meta("1001", "model", "1", ",'lockandroidurl':'" + Forest + "','lockscenename':'Forest'"));
		RunUntil(() => MyMetadataFromCloud.mBuyURL != null);
		Find<MainUIConTroller>("Camera").LockBtn();
		Assert.Equal(MyMetadataFromCloud.MetadataStr, LockController.LockMetadataStr);
		RunUntil(() => Application.loadedLevelName == "Forest");
		// Outside the scan scene, LockBtn must go through level 1 back to level 2.
		Make("UI").AddComponent<MainUIConTroller>().LockBtn();
		Frames(1);
		Assert.Equal(1, Application.loadedLevel);
		RunUntil(() => Application.loadedLevel == 2);
	}

	/// <summary>
	/// Each Touch is one 0.02 s frame: still taps enter, while moving 60 units or holding 35
	/// stationary frames (0.7 s, on top of the other three frames) must not.
	/// </summary>
	[Theory]
	[InlineData(0, 0, true)]
	[InlineData(60, 0, false)]
	[InlineData(0, 35, false)]
	public void TwoShortStillTapsOnTheObjectEnterLock (float move, int hold, bool enters)
	{
		Load(2);
		MainCamera();
		Box("Chair", 0, 0, typeof(DoubleTapToEnterLock));
		Frames(1);
		for (int tap = 0; tap < 2; tap++)
		{
			Touch(0, 0, TouchPhase.Began);
			for (int i = 0; i < hold; i++)
				Touch(0, 0, TouchPhase.Stationary);
			Touch(move, 0, TouchPhase.Moved);
			Touch(move, 0, TouchPhase.Ended);
		}
		// Level 1 means the lock load has started; otherwise the scan level 2 stays.
		Assert.Equal(enters ? 1 : 2, Application.loadedLevel);
	}

	[Theory]
	[InlineData(BackToEnum.Wel, ScreenOrientation.Portrait, 1, 0)]
	[InlineData(BackToEnum.MoYan, ScreenOrientation.Portrait, 1, 2)]
	[InlineData(BackToEnum.Wel, ScreenOrientation.LandscapeLeft, 4, 0)]
	[InlineData(BackToEnum.MoYan, ScreenOrientation.LandscapeLeft, 4, 2)]
	public void BackGoesThroughTheLoadingSceneOfTheOrientation (BackToEnum to, ScreenOrientation orientation, int loading, int index)
	{
		// The orientation picks which loading scene is used, and that scene's LevelIndex holds the
		// target.
		Screen.orientation = orientation;
		BackComtroller.BackTo = to;
		Make("Back").AddComponent<BackComtroller>().BackBtn();
		Assert.Equal(index, loading == 1 ? LoadingAsy.LevelIndex : LoadingHorizontal.LevelIndex);
		Frames(1);
		Assert.Equal(loading, Application.loadedLevel);
	}

	[Fact]
	public void BackToTheDownloadedSceneOutsideAndOnceAfterLock ()
	{
		BackComtroller back = Make("Back").AddComponent<BackComtroller>();
		Frames(1);
		BackComtroller.BackTo = BackToEnum.DownloadedScene;
		// DownloadedScene with nothing recorded, then Outside, must end at level 0 after the
		// frame.
		back.BackBtn();
		BackComtroller.BackTo = BackToEnum.Outside;
		back.BackBtn();
		Frames(1);
		Assert.Equal(0, Application.loadedLevel);

		BackComtroller.mDownloadSceneInfo.downloadSceneURL = Forest;
		BackComtroller.mDownloadSceneInfo.downloadSceneName = "Forest";
		BackComtroller.BackTo = BackToEnum.DownloadedScene;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		back.BackBtn();
		// Landscape hands the recorded scene to LoadingHorizontal, portrait hands its URL and name
		// to LoadingAsy.
		Assert.Equal("Forest", LoadingHorizontal.LevelName);
		Screen.orientation = ScreenOrientation.Portrait;
		back.BackBtn();
		Assert.Equal(Forest, LoadingAsy.DownLoadURL);
		Assert.Equal("Forest", LoadingAsy.LoadSceneName);

		// Outside after lock must aim at level 2, clear IsLock and set BackTo to MoYan.
		BackComtroller.BackTo = BackToEnum.Outside;
		BackComtroller.IsLock = true;
		back.BackBtn();
		Assert.Equal(2, LoadingAsy.LevelIndex);
		Assert.False(BackComtroller.IsLock);
		Assert.Equal(BackToEnum.MoYan, BackComtroller.BackTo);
	}

	[Theory]
	[InlineData("Back.BackToWel", 0)]
	[InlineData("Back.BackToMoYan", 0)]
	[InlineData("Back.BackTo", 0)]
	[InlineData("BackToMoYan.BackToMoYanFuc", 2)]
	[InlineData("BackToWel.BackToWelScene", 0)]
	[InlineData("BtnClick.BackToWel", 0)]
	[InlineData("BtnClick.BackToMoYan", 2)]
	public void BackHelpersLoadTheirScenes (string method, int level)
	{
		Load(5);
		string[] parts = method.Split('.');
		// The type is looked up by name in the scripts' assembly and the method invoked through
		// reflection with no arguments.
		Component back = Make("Back").AddComponent(typeof(MyMetadataFromCloud).Assembly.GetType(parts[0]));
		back.GetType().GetMethod(parts[1]).Invoke(back, null);
		RunUntil(() => Application.loadedLevel == level);
	}

	[Fact]
	public void WebPageOpensAtStartAgainOnResumeAndExitsBack ()
	{
		OpenWebAlone.URL_Static = "http://shop.example/buy/1002";
		// Counting Load's two frames, exactly one open must be seen after 9 frames and the
		// resume's reopen within 11.
		Load(3);
		Player.ApplicationPause(true);
		Player.ApplicationPause(false);
		Frames(9);
		Assert.Single(log, "Application.OpenURL http://shop.example/buy/1002");
		Frames(2);
		Assert.Equal(2, log.FindAll(l => l == "Application.OpenURL http://shop.example/buy/1002").Count);
		OpenWebAlone web = Find<OpenWebAlone>("WebPage");
		web.OpenWebWithURL("http://shop.example/other");
		Assert.Contains("Application.OpenURL http://shop.example/other", log);
		// After ExitWebScene a resume must not open the page again but lead back to level 2.
		web.ExitWebScene();
		Player.ApplicationPause(false);
		RunUntil(() => Application.loadedLevel == 2);
		Assert.Equal(2, log.FindAll(l => l == "Application.OpenURL http://shop.example/buy/1002").Count);
	}

	/// <summary>
	/// A01's reply holds a URL that must be opened; B99's request must end with the failure
	/// message.
	/// </summary>
	[Theory]
	[InlineData("A01", "typeNewProduct", "http://shop.example/product/A01-new")]
	[InlineData("B99", "typeNewProduct", null)]
	public void ProductPageOpensTheReplyURL (string code, string type, string url)
	{
		GameObject page = Make("Product", typeof(HttpRequestWithMult));
		BtnClick button = page.AddComponent<BtnClick>();
		button.ClassCode = code;
		// With an empty Type, Request must send nothing, so www stays null.
		button.Type = "";
		button.SendParameterToRequest();
		page.GetComponent<HttpRequestWithMult>().Request();
		Assert.Null(HttpRequestWithMult.www);
		button.Type = type;
		button.SendParameterToRequest();
		page.GetComponent<HttpRequestWithMult>().Request();
		button.OpenWebWithReturnedURL();
		if (url != null)
			Opened(url);
		else
			RunUntil(() => MyMetadataFromCloud.ShowMsg == "fail to request...");
	}

	[Fact]
	public void SwipeFromTheFirstToTheSecondButtonEntersScan ()
	{
		MainCamera();
		GameObject first = Box("MoYanBtn1", 0, 0);
		Box("MoYanBtn2", 300, 0);
		GameObject wel = Make("Wel");
		// Inactive while its fields are set, so the component's start-up code only runs once they
		// are in place.
		wel.SetActive(false);
		SwipeToEnterMoYan swipe = wel.AddComponent<SwipeToEnterMoYan>();
		swipe.Cam = Camera.main;
		swipe.MoYanBtn1 = first;
		swipe.GuidSpr = Make("Guide");
		swipe.ShouCangBtn = Make("ShouCang");
		swipe.AboutBtn = Make("About");
		swipe.WelBgSpr = Make("Bg").AddComponent<UISprite>();
		wel.SetActive(true);
		Frames(1);
		// Touching the first button switches the background to Wel_Bg2; ending at (900, 900), off
		// both boxes, must restore Wel_Bg1, keep the button and hide the guide.
		Touch(0, 0, TouchPhase.Began);
		Assert.Equal("Wel_Bg2", swipe.WelBgSpr.spriteName);
		Touch(900, 900, TouchPhase.Ended);
		Assert.Equal("Wel_Bg1", swipe.WelBgSpr.spriteName);
		Assert.True(first.activeSelf);
		Assert.False(swipe.GuidSpr.activeSelf);
		// A swipe from the first box to the second, at x 300, must enter scan through level 1.
		Touch(0, 0, TouchPhase.Began);
		Touch(300, 0, TouchPhase.Ended);
		Assert.Equal(1, Application.loadedLevel);
		RunUntil(() => Application.loadedLevel == 2);
	}

	[Fact]
	public void OpenUIEscapeReleasesTheSceneBundleAndGoesBackToScan ()
	{
		LoadingAsy.bundle = new WWW(Forest);
		RunUntil(() => LoadingAsy.bundle.isDone);
		AssetBundle scene = LoadingAsy.bundle.assetBundle;
		Make("UI", typeof(OpenUIController));
		Frames(1);
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		// The bool test of an Object is false once the bundle is unloaded, so Escape must have
		// released it.
		Assert.False(scene);
		RunUntil(() => Application.loadedLevel == 2);
	}
}
