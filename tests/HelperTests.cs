/*
 * Drives the scripts' helper components through the Host's simulated frames, touches, mouse, key
 * presses and tracker updates, then asserts on transforms, enabled flags, materials, screen
 * orientation, focus mode and the captured log. Each test builds its objects with Make or Box,
 * usually lets one frame run so their start-up code executes, and only then acts on them. Some
 * tests call a component's method directly without any frame, so the result must come from that
 * call alone. Static switches such as Application.platform and Application.isPlaying are set
 * inside the tests that need them.
 */
using System;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

// Drag, animations, scene helpers, videos, native helpers, Vuforia set-up, waypoints and gyro.
public class HelperTests : Host
{
	/// <summary>
	/// Runs once with rotation about x turned off and once with it turned on.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DragTurnsTheObjectAndSlowsToAStop (bool yAllowed)
	{
		MainCamera();
		GameObject box = Box("Box", 0, 0);
		box.AddComponent<DragRotate>().IsAxisYAllowed = yAllowed;
		Frames(1);
		Input.SetMouse(true, new Vector3(), 2, 1);
		Frames(5);
		Input.SetMouse(false, new Vector3(), 0, 0);
		// After five held frames the box must have turned about y; it has turned about x only when
		// IsAxisYAllowed was set, which the second assert checks against the flag.
		Quaternion released = box.transform.rotation;
		Assert.NotEqual(0, released.y);
		Assert.Equal(yAllowed, released.x != 0);
		// Ten frames after release the rotation still changes, so it keeps turning without input;
		// after a hundred more it must hold still for ten frames, showing it has slowed to a stop.
		Frames(10);
		Assert.NotEqual(released, box.transform.rotation);
		Frames(100);
		Quaternion stopped = box.transform.rotation;
		Frames(10);
		Assert.Equal(stopped, box.transform.rotation);
	}

	[Fact]
	public void IntroSpriteFollowsTheClipAndCloseResetsThePose ()
	{
		Load(5);
		GameObject model = Make("Model", typeof(Animation), typeof(DragRotate));
		GameObject sprite = Make("Intro");
		sprite.SetActive(false);
		PlayAniAndShowSpri intro = Make("IntroUI").AddComponent<PlayAniAndShowSpri>();
		intro.IntroduceSpr = sprite.AddComponent<UISprite>();
		intro.NameHeadStr = "Ani";
		intro.AniCount = 2;
		intro.ObjWithAnimation = model;
		Frames(1);
		// After the first frame dragging is off while the intro animation plays, and the sprite is
		// still hidden.
		Assert.False(model.GetComponent<DragRotate>().enabled);
		Assert.False(sprite.activeSelf);
		// Eleven frames of 0.1 s are 1.1 s, past the stub Animation's one-second clip, so the
		// sprite for the first clip shows, named NameHeadStr plus a three-digit index: "Ani" and 1
		// give Ani001.
		Frames(11, 0.1f);
		Assert.True(sprite.activeSelf);
		Assert.Equal("Ani001", intro.IntroduceSpr.spriteName);
		// The intro button hides the sprite and plays Ani002; PlayNextAni then comes back to
		// Ani001 because AniCount is 2.
		intro.IntroduceBtnClick();
		Assert.True(model.animation.IsPlaying("Ani002"));
		Assert.False(sprite.activeSelf);
		intro.PlayNextAni();
		Assert.True(model.animation.IsPlaying("Ani001"));
		// Moved away from the origin so that SprCloseBtn's reset to the zero position can be seen.
		model.transform.position = new Vector3(5, 5, 5);
		intro.SprCloseBtn();
		Assert.Equal(new Vector3(), model.transform.position);
		Assert.True(model.GetComponent<DragRotate>().enabled);
		// Closing turns dragging back on and clears the static bAllowShow.
		Assert.False(PlayAniAndShowSpri.bAllowShow);
		// XiangXiBtn starts again from the first clip and turns dragging off once more.
		intro.XiangXiBtn();
		Assert.True(model.animation.IsPlaying("Ani001"));
		Assert.False(model.GetComponent<DragRotate>().enabled);
	}

	[Fact]
	public void DetailButtonGoesFromScanToTheDetailScene ()
	{
		Load(2);
		EnterLockOrPlayAniAndShowSpr detail = Make("Detail").AddComponent<EnterLockOrPlayAniAndShowSpr>();
		Frames(1);
		// From level 2 the detail button must lead to level 5; there a fresh component whose
		// ObjWithAni is set plays that model's animation at start and stops dragging.
		detail.XiangXiBtn();
		RunUntil(() => Application.loadedLevel == 5);
		GameObject model = Make("Model", typeof(Animation), typeof(DragRotate));
		Make("Detail").AddComponent<EnterLockOrPlayAniAndShowSpr>().ObjWithAni = model;
		Frames(1);
		Assert.True(model.animation.isPlaying);
		Assert.False(model.GetComponent<DragRotate>().enabled);
	}

	[Fact]
	public void SceneHelpersSetUpTheirObjects ()
	{
		// Level 2's scene holds the CloudRecoTarget that SetParentObj must attach Child to, while
		// SetParentForWP moves its own object to the root.
		Load(2);
		GameObject child = Make("Child", typeof(SetParentObj));
		GameObject waypoint = Make("Waypoint");
		waypoint.transform.parent = child.transform;
		waypoint.AddComponent<SetParentForWP>();
		Make("Direction", typeof(SetScreenDirection));
		GameObject seat = Make("Seat", typeof(MeshRenderer));
		// Both slots start transparent; after the first frame carChair has set each to Diffuse,
		// and hideChairr sets each back.
		seat.renderer.materials = new[] { new Material(Shader.Find("Transparent/Diffuse")), new Material(Shader.Find("Transparent/Diffuse")) };
		carChair chair = seat.AddComponent<carChair>();
		Frames(1);
		Assert.Same(GameObject.Find("CloudRecoTarget").transform, child.transform.parent);
		Assert.Null(waypoint.transform.parent);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.All(seat.renderer.materials, m => Assert.Equal("Diffuse", m.shader.name));
		chair.hideChairr();
		Assert.All(seat.renderer.materials, m => Assert.Equal("Transparent/Diffuse", m.shader.name));
		// IsScreenHorizontal false must give Portrait after a frame, where the default gave
		// LandscapeLeft.
		Make("Portrait").AddComponent<SetScreenDirection>().IsScreenHorizontal = false;
		Frames(1);
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
	}

	[Fact]
	public void QuitCloseAndFocus ()
	{
		Make("Escape", typeof(Escape), typeof(CameraMode));
		Frames(1);
		// CameraMode sets continuous autofocus at start.
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.Mode);
		// Set back to normal first so that the touch's switch to triggered autofocus can be seen.
		CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
		Touch(0, 0, TouchPhase.Began);
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, CameraDevice.Instance.Mode);
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		// Escape must quit exactly once; QuitFotBtn.Quit then adds the second quit line.
		Assert.Single(log, "Application.Quit");
		QuitFotBtn window = Make("Window").AddComponent<QuitFotBtn>();
		window.Quit();
		Assert.Equal(2, log.Count(l => l == "Application.Quit"));
		window.CloseThisWindow();
		Assert.False(window.gameObject.activeSelf);
	}

	[Fact]
	public void VideosPlayFullScreenAndOrientationComesBackOnResume ()
	{
		// Made with new rather than AddComponent, so this call needs no game object; the
		// hidden-controls mode shows in the logged line.
		new PlayVideoFullScr().PlayVideoFullScrHidden("http://v.example/1.mp4");
		Assert.Contains("Handheld.PlayFullScreenMovie http://v.example/1.mp4 Hidden", log);
		BtnClick button = Make("Video").AddComponent<BtnClick>();
		button.VideoURL = "http://v.example/2.mp4";
		// The button switches to Landscape before playing with minimal controls.
		button.PlayVideo();
		Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
		Assert.Contains("Handheld.PlayFullScreenMovie http://v.example/2.mp4 Minimal", log);
		// A pause followed by a resume must put the screen back to Portrait.
		Player.ApplicationPause(true);
		Player.ApplicationPause(false);
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
	}

	[Fact]
	public void ShopPageAndLocationFix ()
	{
		Make("Shop").AddComponent<ShopHelper>().OpenRecommand();
		Assert.Contains("ShopPlugin.Open Shop", log);
		// The stub reads the fix from DEVICE_LOCATION as "latitude,longitude"; the Host clears it
		// before every test, and one frame delivers it to ReceLoc as JSON.
		Environment.SetEnvironmentVariable("DEVICE_LOCATION", "31.2,121.5");
		string fix = null;
		LMLocation location = Make("Location").AddComponent<LMLocation>();
		location.ReceLoc += (loc, info) => fix = info;
		location.StartLoc();
		Frames(1);
		Assert.Equal("{\"latitude\":31.2,\"longitude\":121.5}", fix);
	}

	/// <summary>
	/// Android and iPhone each get their own player; any other platform, such as WindowsPlayer,
	/// gets the null player.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.Android, typeof(AndroidUnityPlayer))]
	[InlineData(RuntimePlatform.IPhonePlayer, typeof(IOSUnityPlayer))]
	[InlineData(RuntimePlatform.WindowsPlayer, typeof(NullUnityPlayer))]
	public void QCARPicksThePlayerByPlatformAndSetsTheFactory (RuntimePlatform platform, Type player)
	{
		Application.platform = platform;
		QCARBehaviour qcar = Make("ARCamera").AddComponent<QCARBehaviour>();
		// Checked right after AddComponent with no frame, so the choice is made when the component
		// is added.
		Assert.IsType(player, qcar.UnityPlayer);
		Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
	}

	[Fact]
	public void MaskAndTurnOffChangeRenderersOnlyWithVuforia ()
	{
		// MaskOutBehaviour must fill every material slot with the mask: one slot gives [mask], two
		// give [mask, mask].
		Material plain = new Material(Shader.Find("Diffuse")), mask = new Material(Shader.Find("DepthMask"));
		GameObject one = Make("One", typeof(MeshRenderer)), two = Make("Two", typeof(MeshRenderer));
		one.renderer.sharedMaterials = new[] { plain };
		two.renderer.sharedMaterials = new[] { plain, plain };
		one.AddComponent<MaskOutBehaviour>().maskMaterial = mask;
		two.AddComponent<MaskOutBehaviour>().maskMaterial = mask;
		GameObject off = Make("Off", typeof(MeshRenderer), typeof(MeshFilter), typeof(TurnOffBehaviour));
		GameObject word = Make("Word", typeof(MeshRenderer));
		Make("Text").transform.parent = word.transform;
		word.AddComponent<TurnOffWordBehaviour>();
		Frames(1);
		Assert.Equal(new[] { mask }, one.renderer.sharedMaterials);
		Assert.Equal(new[] { mask, mask }, two.renderer.sharedMaterials);
		// Both components must be gone; the cast gives ?? one type for the two operands.
		Assert.Null(off.GetComponent<MeshRenderer>() ?? (Component)off.GetComponent<MeshFilter>());
		Assert.Null(word.GetComponent<MeshRenderer>() ?? (Component)word.transform.FindChild("Text"));
		// On WindowsPlayer a new TurnOffBehaviour must leave its renderer in place.
		Application.platform = RuntimePlatform.WindowsPlayer;
		Assert.NotNull(Make("Kept", typeof(MeshRenderer), typeof(TurnOffBehaviour)).GetComponent<MeshRenderer>());
	}

	[Fact]
	public void WireframeHandlerShowsChildrenOnlyWhileDetectedOrTracked ()
	{
		GameObject target = Make("Target", typeof(TrackableBehaviour), typeof(WireframeTrackableEventHandler));
		GameObject child = Make("Child", typeof(MeshRenderer), typeof(Collider), typeof(WireframeBehaviour));
		child.transform.parent = target.transform;
		// The child starts inactive; the handler must show its renderer, collider and wireframe
		// only for DETECTED and TRACKED, so EXTENDED_TRACKED counts as lost like NOT_FOUND.
		child.SetActive(false);
		Frames(1);
		Func<bool[]> shown = () => new[] { child.renderer.enabled, child.GetComponent<Collider>().enabled, child.GetComponent<WireframeBehaviour>().enabled };
		foreach (TrackableBehaviour.Status status in new[] { TrackableBehaviour.Status.NOT_FOUND, TrackableBehaviour.Status.DETECTED, TrackableBehaviour.Status.EXTENDED_TRACKED, TrackableBehaviour.Status.TRACKED })
		{
			target.GetComponent<TrackableBehaviour>().OnTrackerUpdate(status);
			bool found = status == TrackableBehaviour.Status.DETECTED || status == TrackableBehaviour.Status.TRACKED;
			Assert.Equal(new[] { found, found, found }, shown());
		}
	}

	[Fact]
	public void WaypointDrawsToTheNextAndPassesOnColourAndShowOnlyInEditMode ()
	{
		// Edit mode: drawing the gizmo must log a line to the next point and pass the first
		// point's colour and show flag on to Point_2.
		Application.isPlaying = false;
		GameObject path = Make("Path");
		Func<string, Color, DrawLineToNext> point = (name, color) =>
		{
			GameObject o = Make(name, typeof(MeshRenderer));
			o.renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { color = color };
			o.transform.parent = path.transform;
			return o.AddComponent<DrawLineToNext>();
		};
		DrawLineToNext first = point("Point_1", new Color(1, 0, 0, 1)), second = point("Point_2", Color.white);
		first.show = true;
		first.OnDrawGizmos();
		Assert.Contains(log, l => l.StartsWith("Debug.DrawLine"));
		Assert.Equal(new Color(1, 0, 0, 1), second.renderer.sharedMaterial.color);
		Assert.True(second.show);
		// In play mode, turning show off on the first point and drawing again must not pass the
		// change on.
		Application.isPlaying = true;
		first.show = false;
		first.OnDrawGizmos();
		Assert.True(second.show);
	}

	[Fact]
	public void SwipeSwitchTogglesGyroAndSwipeAndResetsTheRotation ()
	{
		GameObject model = Make("Model", typeof(GyroController), typeof(SwipeInvoke), typeof(BtnClick));
		// Gyro starts on and swipe off; each SwipeSwitch flips both and resets a tilted rotation
		// to identity, so after the first call only swipe is on and after the second only gyro is.
		model.GetComponent<SwipeInvoke>().enabled = false;
		for (int i = 0; i < 2; i++)
		{
			model.transform.rotation = Quaternion.Euler(new Vector3(10, 20, 30));
			model.GetComponent<BtnClick>().SwipeSwitch();
			Assert.Equal(i == 1, model.GetComponent<GyroController>().enabled);
			Assert.Equal(i == 0, model.GetComponent<SwipeInvoke>().enabled);
			Assert.Equal(Quaternion.identity, model.transform.rotation);
		}
	}
}
