/*
 * Base class of the test classes: its constructor puts the app back into a first-run state and
 * hooks the engine's log into a per-test list, and its helpers drive the stub Player frame by
 * frame. The scripts' static fields are captured once, on first use of the class, and written back
 * before every test, which is why the tests run one at a time. WWW requests are redirected through
 * WWW_SERVER to one ShopServer started for all tests, and Scenes.Build is handed to the Player to
 * fill each loaded level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Vuforia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh app run: the scripts' statics as they were first, an empty engine,
// the shop server replacement on a loopback port, and the example's scenes.
public abstract class Host : IDisposable
{
	protected const string Car = "http://assets.example/Model%2FAndroid%2FCar.unity3d";
	protected const string Lightmap = "http://assets.example/Lightmap%2FAndroid%2FCarLightmap.unity3d";
	protected const string Forest = "http://assets.example/Scene%2FAndroid%2FForestAndroid.unity3d";
	protected static readonly ShopServer.Server Server = ShopServer.Server.Start();
	/// <summary>
	/// Skips UnityEngine types, open generic types whose statics cannot be read, and readonly and
	/// const fields, which SetValue cannot write; the dictionary holds each remaining field's value
	/// as it was before any test ran.
	/// </summary>
	static readonly Dictionary<FieldInfo, object> fresh = typeof(MyMetadataFromCloud).Assembly.GetTypes()
		.Where(t => t.Namespace != "UnityEngine" && !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsInitOnly && !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
	protected readonly List<string> log = new List<string>();

	protected Host ()
	{
		Environment.SetEnvironmentVariable("WWW_SERVER", Server.Address);
		Environment.SetEnvironmentVariable("DEVICE_LOCATION", null);
		Player.Reset();
		foreach (KeyValuePair<FieldInfo, object> field in fresh)
			field.Key.SetValue(null, field.Value);
		// Restoring a field only puts back the first object reference, so any changes made to that
		// object would carry over; a new instance starts empty.
		BackComtroller.mDownloadSceneInfo = new DownloadSceneInfo();
		Player.SceneLoaded = Scenes.Build;
		Application.logMessageReceived += log.Add;
	}

	/// <summary>
	/// Unhooks this test's list so later tests do not write into it.
	/// </summary>
	public void Dispose () => Application.logMessageReceived -= log.Add;

	protected static void Frames (int count, float deltaTime = 0.02f)
	{
		for (int i = 0; i < count; i++)
			Player.Frame(deltaTime);
	}

	/// <summary>
	/// Stops after ten seconds of real time; the 1 ms sleep gives background downloads time to
	/// complete between frames, and the final assert fails the test if the condition never came
	/// true.
	/// </summary>
	protected static void RunUntil (Func<bool> done, float deltaTime = 0.02f)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 10)
		{
			Player.Frame(deltaTime);
			Thread.Sleep(1);
		}
		Assert.True(done());
	}

	protected static void Load (int level)
	{
		Application.LoadLevel(level);
		Frames(2);
	}

	protected void Opened (string url) => RunUntil(() => log.Contains("Application.OpenURL " + url));

	protected static GameObject Make (string name, params Type[] components) => Scenes.Make(name, components);

	protected static T Find<T> (string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	protected static GameObject Model () => Player.Objects.FirstOrDefault(o => o.name.EndsWith("(Clone)"));

	/// <summary>
	/// Single quotes become double quotes: Meta("1002","model","1") gives
	/// {"id":"1002","type":"model","name":"Car","only":"1","url":"&lt;Car&gt;"}; extra must begin
	/// with a comma.
	/// </summary>
	protected static string Meta (string id, string type, string only, string extra = "") =>
		("{'id':'" + id + "','type':'" + type + "','name':'Car','only':'" + only + "','url':'" + Car + "'" + extra + "}").Replace('\'', '"');

	protected static void Recognise (string metadata) =>
		Find<CloudRecoBehaviour>("CloudRecognition").DeliverSearchResult(new TargetFinder.TargetSearchResult { MetaData = metadata });

	protected static void Track (TrackableBehaviour.Status status) => Find<TrackableBehaviour>("CloudRecoTarget").OnTrackerUpdate(status);

	// Picture 1002's shop shows an ad; the model bundle is downloaded and waits for it. No frame time passes meanwhile.
	protected static void DownloadHeldByTheAd ()
	{
		Recognise(Meta("1002", "model", "1"));
		Track(TrackableBehaviour.Status.TRACKED);
		RunUntil(() => ADImage.IsAdShowing && DownloadController.bundle != null && DownloadController.bundle.isDone, 0);
	}

	protected static void Touch (float x, float y, TouchPhase phase)
	{
		Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
		Player.Frame(0.02f);
		// Touches are cleared after one frame, so each call is seen as exactly one frame of input.
		Input.SetTouches();
	}

	protected static GameObject Box (string name, float x, float y, params Type[] components)
	{
		GameObject box = Make(name, components);
		box.AddComponent<Collider>();
		box.transform.position = new Vector3(x, y, 0);
		// A 100×100 box centred at (x, y): the stub raycast hits it for screen points within 50
		// units of the centre.
		box.transform.localScale = new Vector3(100, 100, 1);
		return box;
	}

	protected static void MainCamera ()
	{
		GameObject camera = Make("Cam", typeof(Camera));
		camera.tag = "MainCamera";
		// At z -10, in front of the boxes at z 0, so rays from the camera's z reach them.
		camera.transform.position = new Vector3(0, 0, -10);
	}
}
