/*
 * Tests for the scan scene that drive it frame by frame through the Host helpers: each test loads
 * level 2, feeds a cloud match built by Meta through Recognise, and advances time with Frames or
 * RunUntil. Results are read from static fields on the controllers (MyMetadataFromCloud,
 * DownloadController, ADImage, OpenUIController, BackComtroller), from scene objects looked up by
 * name, from the captured log lines and from Server.Requests. The DEVICE_LOCATION environment
 * variable is set by several tests and picks which shop reply is expected.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

// The scan scene: cloud match, shop reply, ad, content by type, model download and its buttons.
public class ScanTests : Host
{
	/// <summary>
	/// Value written into DEVICE_LOCATION; every expected page with it set ends in -beijing, while
	/// matches without it expect -shanghai or no suffix.
	/// </summary>
	const string Beijing = "39.9,116.4";

	[Fact]
	public void OnlyPictureTakesItsFirstShopAndShowsLock ()
	{
		Load(2);
		// The extra text starts with a comma so it continues the metadata object Meta builds,
		// adding lock and lightmap keys in single-quoted form.
		Recognise(Meta("1001", "model", "1", ",'lockandroidurl':'" + Forest + "','lockscenename':'Forest','lightmapurlandroid':'" + Lightmap + "'"));
		// BuyBtn enabling is the signal that the shop reply has been handled, so the assertions
		// after it can run.
		RunUntil(() => Find<UIButton>("BuyBtn").isEnabled);
		Assert.Equal("http://shop.example/buy/1001-shanghai", MyMetadataFromCloud.mBuyURL);
		Assert.True(Find<UIButton>("LockBtn").isEnabled);
		Assert.True(DownloadController.IsHaveLightmap);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NearestShopWithTheFixOrAfterWaitingForIt (bool fixFirst)
	{
		// With fixFirst the location exists before the scene loads; otherwise it appears only
		// after two frames, so both orders must end at the Beijing shop.
		if (fixFirst)
			Environment.SetEnvironmentVariable("DEVICE_LOCATION", Beijing);
		Load(2);
		Frames(2);
		Environment.SetEnvironmentVariable("DEVICE_LOCATION", Beijing);
		Recognise(Meta("1001", "model", "0"));
		RunUntil(() => MyMetadataFromCloud.mBuyURL != null);
		Assert.Equal("http://shop.example/buy/1001-beijing", MyMetadataFromCloud.mBuyURL);
	}

	[Fact]
	public void UnknownPictureFailsAndEnablesNothing ()
	{
		Load(2);
		Recognise(Meta("9999", "model", "1"));
		// Failure is detected only by the log prefix, since no field is set on this path.
		RunUntil(() => log.Any(l => l.StartsWith("fail to request...")));
		Assert.False(Find<UIButton>("BuyBtn").isEnabled);
		// LockBtn is absent here, unlike the successful match, where it exists and is enabled.
		Assert.Null(GameObject.Find("LockBtn"));
		Assert.False(DownloadController.IsHaveLightmap || DownloadController.IsNeedDownload);
	}

	[Fact]
	public void ModelWaitsForTheAdToComplete ()
	{
		Load(2);
		DownloadHeldByTheAd();
		// Ten frames of 0.1 each is one second of scene time, during which the ad must still hold
		// back the model.
		Frames(10, 0.1f);
		Assert.True(ADImage.IsAdShowing);
		Assert.Null(Model());
		RunUntil(() => Model() != null);
		Assert.False(ADImage.IsAdShowing);
	}

	[Theory]
	[InlineData("1002", null, "http://shop.example/ad/1002")]
	[InlineData("1001", Beijing, "http://shop.example/ad/1001-beijing")]
	public void AdClickPostsTheAdAndOpensItsPage (string picture, string location, string page)
	{
		// A null location removes the variable, so the first case runs with no location at all.
		Environment.SetEnvironmentVariable("DEVICE_LOCATION", location);
		Load(2);
		// The third Meta argument is "0" exactly when a location is set, matching the other
		// location tests.
		Recognise(Meta(picture, "model", location == null ? "1" : "0"));
		RunUntil(() => ADImage.IsAdShowing);
		// SendMessage calls the click handler by name, as a UI event would.
		GameObject.Find("CloudRecognition").SendMessage("OnClickADImage");
		Opened(page);
	}

	[Fact]
	public void VideoTypeShowsAndLoadsTheVideo ()
	{
		Load(2);
		Recognise(Meta("1002", "video", "1"));
		RunUntil(() => GameObject.Find("VideoObj") != null);
		Assert.Contains("VideoPlayer.Load " + Car + " ON_TEXTURE_FULLSCREEN", log);
		Assert.Contains("VideoPlayer.Play 0", log);
		Assert.False(DownloadController.IsNeedDownload);
	}

	[Fact]
	public void WebTypePausesRecognitionAndOpensTheBuyPage ()
	{
		Load(2);
		CloudRecoBehaviour cloud = Find<CloudRecoBehaviour>("CloudRecognition");
		Recognise(Meta("1002", "web", "1"));
		Opened("http://shop.example/buy/1002");
		// A web match also switches cloud recognition off, so no further matches arrive while the
		// page is open.
		Assert.False(cloud.CloudRecoEnabled);
	}

	[Fact]
	public void UITypeLoadsTheLockScene ()
	{
		Load(2);
		Recognise(Meta("1002", "UI", "1", ",'lockandroidurl':'" + Forest + "','lockscenename':'Forest'"));
		RunUntil(() => Application.loadedLevelName == "Forest");
		Assert.Equal("http://shop.example/buy/1002", OpenUIController.mBuyURL);
		Assert.Equal(Car, OpenUIController.mDownloadURL);
	}

	[Fact]
	public void ModelDownloadsWithLightMapsOnceAndAgainAfterLoss ()
	{
		Load(2);
		Recognise(Meta("1001", "model", "1", ",'lightmapurlandroid':'" + Lightmap + "'"));
		RunUntil(() => DownloadController.IsNeedDownload);
		Frames(5);
		Assert.Null(Model());
		Track(TrackableBehaviour.Status.TRACKED);
		// Waiting for the downloading flag to clear, not just for the model, ensures the lightmap
		// step has finished too.
		RunUntil(() => Model() != null && !DownloadController._boIsDownloading);
		Frames(5);
		Assert.Single(Player.Objects, o => o.name == "Car(Clone)");
		Assert.Equal(new[] { "CarLightmapFar-0", "CarLightmapFar-1" }, LightmapSettings.lightmaps.Select(l => l.lightmapFar.name));
		Assert.Null(GameObject.Find("UIDownloading"));
		Assert.Equal(1f, Find<UISlider>("ProgressBar").value);
		Assert.Equal("下载完成，正在载入...", Find<UILabel>("DownloadingMsg").text);

		// DestroyItself is attached before tracking is lost; two frames after NOT_FOUND the model
		// is gone.
		Model().AddComponent<DestroyItself>();
		Track(TrackableBehaviour.Status.NOT_FOUND);
		Frames(2);
		Assert.Null(Model());
		// Lightmap requests are counted before tracking returns; an equal count afterwards shows
		// the second appearance made no new lightmap request.
		int lightmapRequests = Server.Requests.Count(r => r.StartsWith("Lightmap"));
		Track(TrackableBehaviour.Status.TRACKED);
		RunUntil(() => Model() != null);
		Assert.Equal(lightmapRequests, Server.Requests.Count(r => r.StartsWith("Lightmap")));
		Assert.Equal(2, LightmapSettings.lightmaps.Length);
	}

	[Theory]
	[InlineData("", "Car.unity3d")]
	[InlineData(",'lightmapurlandroid':'" + Lightmap + "'", "CarLightmap")]
	public void FailedDownloadHidesTheProgressUntilTheNextMatch (string lightmap, string missing)
	{
		Load(2);
		// Replacing the name with "None" breaks one URL: the model bundle in the first case, the
		// lightmap in the second.
		Recognise(Meta("1001", "model", "1", lightmap).Replace(missing, "None"));
		Track(TrackableBehaviour.Status.TRACKED);
		// LightmapBundle is checked first, so the wait ends on whichever download is the one that
		// fails.
		RunUntil(() => (DownloadController.LightmapBundle ?? DownloadController.bundle)?.isDone == true);
		Frames(2);
		Assert.False(DownloadController._boIsDownloading);
		Assert.Null(GameObject.Find("UIDownloading"));
	}

	[Fact]
	public void BuyUnloadsTheDownloadAndOpensTheShop ()
	{
		Load(2);
		MainUIConTroller ui = Find<MainUIConTroller>("Camera");
		ui.EnterShopBtn();
		Frames(1);
		// With nothing downloading, the shop button leaves the scan level loaded.
		Assert.Equal(2, Application.loadedLevel);
		DownloadHeldByTheAd();
		ui.EnterShopBtn();
		Assert.False(DownloadController.bundle.assetBundle);
		Assert.False(DownloadController._boIsDownloading);
		Assert.Equal(BackToEnum.MoYan, BackComtroller.BackTo);
		Opened("http://shop.example/buy/1002");
	}

	[Theory]
	[InlineData("http://s/share", "http://s/buy", "http://s/share")]
	[InlineData("", "http://s/buy", "http://s/buy")]
	[InlineData(null, null, "http://shop.example/buy/1001-shanghai")]
	public void ShareTakesShareURLThenBuyURLThenTheCloudBuyURL (string share, string buy, string expected)
	{
		Load(2);
		MainUIConTroller ui = Find<MainUIConTroller>("Camera");
		if (buy != null)
		{
			SingleProductBuy product = ui.gameObject.AddComponent<SingleProductBuy>();
			product.ShareURL = share;
			product.BuyURL = buy;
		}
		Recognise(Meta("1001", "model", "1"));
		RunUntil(() => MyMetadataFromCloud.mBuyURL != null);
		ui.ShareBtn();
		Assert.Contains("share result :", log);
		Assert.Contains(log, l => l.Contains("\"url\":\"" + expected + "\""));
	}

	[Fact]
	public void ScreenshotIsSavedAndTheNoticeShowsFrom1_5To3Seconds ()
	{
		Load(2);
		Find<MainUIConTroller>("Camera").TakeScreenShot();
		Frames(14, 0.1f);
		// Substring(23) drops the "ScreenshotManager.Save " prefix, 17 + 6 characters, leaving the
		// saved path.
		Assert.True(File.Exists(log.Single(l => l.StartsWith("ScreenshotManager.Save ")).Substring(23)));
		Assert.Null(GameObject.Find("ScreenShotNotice"));
		// After 14 frames (1.4) the notice is absent; one more reaches 1.5 and shows it; fifteen
		// more reach 3.0 and hide it.
		Frames(1, 0.1f);
		Assert.NotNull(GameObject.Find("ScreenShotNotice"));
		Frames(15, 0.1f);
		Assert.Null(GameObject.Find("ScreenShotNotice"));
	}

	[Fact]
	public void EscapeReleasesTheBundleAndBackToMoYanReloadsScan ()
	{
		Load(2);
		DownloadHeldByTheAd();
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		Assert.False(DownloadController.bundle.assetBundle);
		GameObject before = GameObject.Find("Camera");
		before.GetComponent<MainUIConTroller>().BackToMoYanScene();
		Frames(1);
		Assert.Equal(2, Application.loadedLevel);
		// A different Camera object shows that the scene was really reloaded rather than kept.
		Assert.NotSame(before, GameObject.Find("Camera"));
	}

	[Fact]
	public void ShopLinksOpenTheReplyValueOfTheirKey ()
	{
		Load(2);
		MainCamera();
		Recognise(Meta("1001", "model", "1"));
		RunUntil(() => MyMetadataFromCloud.mBuyURL != null);
		// "nokey" is not in the reply; clicking it must not leave the scene, as the level check
		// after the next frame confirms.
		GameObject missing = Make("Missing", typeof(OpenWebOnClick));
		missing.GetComponent<OpenWebOnClick>().KeyName = "nokey";
		missing.SendMessage("OnClick");
		// The box sits at the origin so the touch at 0,0 hits it and opens the reply's brand
		// value.
		RayScript ray = Box("Logo", 0, 0).AddComponent<RayScript>();
		ray.TargetObjName = "Logo";
		ray.KeyName = "brand";
		Frames(1);
		Assert.Equal(2, Application.loadedLevel);
		Touch(0, 0, TouchPhase.Began);
		Opened("http://shop.example/brand/1001");
		GameObject button = Make("Button", typeof(OpenWebOnClick));
		button.GetComponent<OpenWebOnClick>().KeyName = "info";
		button.SendMessage("OnClick");
		Opened("http://shop.example/buy/1001-shanghai");
	}

	[Fact]
	public void VersionCheckAsksTheServerAtStart ()
	{
		Make("Version", typeof(VersionCheck));
		Frames(1);
		// The test passes once the server has seen the version request.
		RunUntil(() => Server.Requests.Contains("xwtest/getversion.php"));
	}
}
