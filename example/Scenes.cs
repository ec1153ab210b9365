// Does the Unity player's part: builds the objects that scenes 1 to 4 would hold, with the
// inspector fields set, when the scripts load them.
using System;
using UnityEngine;
using Vuforia;

public static class Scenes
{
	public static void Build (int level, string name)
	{
		if (level == 1)
			Loading(Make("Loading").AddComponent<LoadingAsy>());
		else if (level == 2)
			Scan();
		else if (level == 3)
		{
			GameObject web = Make("WebPage", typeof(OpenWebAlone));
			web.AddComponent<BackComtroller>().mBackTo = BackToEnum.MoYan;
		}
		else if (level == 4)
			Loading(Make("LoadingHorizontal").AddComponent<LoadingHorizontal>());
	}

	public static GameObject Make (string name, params Type[] components)
	{
		GameObject o = new GameObject(name);
		foreach (Type type in components)
			o.AddComponent(type);
		return o;
	}

	static void Loading (MonoBehaviour loader)
	{
		UILabel label = Make("MsgLabel").AddComponent<UILabel>();
		UIProgressBar bar = Make("ProgressBar").AddComponent<UIProgressBar>();
		loader.GetType().GetField("MsgLabel").SetValue(loader, label);
		loader.GetType().GetField("ProgressBar").SetValue(loader, bar);
	}

	static void Scan ()
	{
		GameObject arCamera = Make("ARCamera", typeof(Camera), typeof(QCARBehaviour));
		arCamera.tag = "MainCamera";
		arCamera.transform.position = new Vector3(0, 0, -10);
		GameObject target = Make("CloudRecoTarget", typeof(CloudRecoTrackableEventHandler));
		target.AddComponent<TrackableBehaviour>().TrackableName = "CloudRecoTarget";

		GameObject lockBtn = Make("LockBtn", typeof(UIButton));
		GameObject buyBtn = Make("BuyBtn", typeof(UIButton));
		GameObject downloading = Make("UIDownloading");
		downloading.SetActive(false);
		GameObject notice = Make("ScreenShotNotice");
		notice.SetActive(false);

		GameObject ui = Make("Camera");
		DownloadController download = ui.AddComponent<DownloadController>();
		download.UIDownloading = downloading;
		download.ProgressBar = Make("ProgressBar", typeof(UISlider));
		download.UI_DownloadingMsg = Make("DownloadingMsg").AddComponent<UILabel>();
		download.UI_Scaning = Make("Scaning");
		MainUIConTroller buttons = ui.AddComponent<MainUIConTroller>();
		buttons.LockBtnObj = lockBtn;
		buttons.BuyBtnObj = buyBtn;
		buttons.ShareBtnObj = Make("ShareBtn", typeof(UIButton));
		buttons.ScreenShotNotice = notice;

		GameObject cloud = Make("CloudRecognition", typeof(CloudRecoBehaviour));
		MyMetadataFromCloud metadata = cloud.AddComponent<MyMetadataFromCloud>();
		metadata.LockBtn = lockBtn.GetComponent<UIButton>();
		metadata.BuyBtn = buyBtn.GetComponent<UIButton>();
		metadata.VideoObj = Make("VideoObj", typeof(VideoPlaybackBehaviour));
		metadata.VideoObj.SetActive(false);
		metadata.VideoIconObj = Make("VideoIcon");
		metadata.LocErrorUI = Make("LocErrorUI");
	}
}
