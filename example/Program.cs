// The start: `dotnet run --project example -- example/metadata.json` hands the metadata to the scan
// scene as a recognised target, reports the target tracked, runs frames until the scripts settle,
// and prints what came of it.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Vuforia;

static class Program
{
	static void Main (string[] args)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_SERVER")))
			Environment.SetEnvironmentVariable("WWW_SERVER", ShopServer.Server.Start().Address);
		Player.SceneLoaded = Scenes.Build;
		Application.LoadLevel(2);
		Player.Frame(0.02f);
		Player.Frame(0.02f);

		TargetFinder.TargetSearchResult result = new TargetFinder.TargetSearchResult { TargetName = "picture", MetaData = File.ReadAllText(args[0]) };
		GameObject.Find("CloudRecognition").GetComponent<CloudRecoBehaviour>().DeliverSearchResult(result);
		GameObject.Find("CloudRecoTarget").GetComponent<TrackableBehaviour>().OnTrackerUpdate(TrackableBehaviour.Status.TRACKED);

		Stopwatch clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < 30 && Application.loadedLevel == 2 && (Model() == null || DownloadController._boIsDownloading))
		{
			Player.Frame(0.02f);
			Thread.Sleep(2);
		}
		Console.WriteLine("scene: " + Application.loadedLevel + " " + Application.loadedLevelName);
		Console.WriteLine("buy URL: " + MyMetadataFromCloud.mBuyURL);
		GameObject buy = GameObject.Find("BuyBtn");
		Console.WriteLine("buy button enabled: " + (buy != null && buy.GetComponent<UIButton>().isEnabled));
		Console.WriteLine("model: " + (Model() == null ? "none" : Model().name));
		Console.WriteLine("light maps: " + (LightmapSettings.lightmaps == null ? "none" : string.Join(", ", LightmapSettings.lightmaps.Select(l => l.lightmapFar.name))));
	}

	static GameObject Model () => Player.Objects.FirstOrDefault(o => o.name.EndsWith("(Clone)"));
}
