/*
 * Receives cloud image-recognition results, parses the target's JSON metadata into static fields
 * that later scenes read, then asks a server for shop and ad data about that target. Start
 * registers for recognition events and begins location updates. OnNewSearchResult fills the static
 * fields and picks one of three paths: a request by id only, a wait for a location fix, or a shop
 * request with cached coordinates. WaitForRequest parses the reply, may show an ad image, and
 * branches on the metadata type. OnStateChanged clears buy and ad state when scanning resumes.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
using LitJson;

public class MyMetadataFromCloud : MonoBehaviour, ICloudRecoEventHandler
{
	/// <summary>
	/// Taken from this object in Start and used only to register this handler.
	/// </summary>
	CloudRecoBehaviour mCloudRecoBehaviour;
	
	//import json string from cloud----------
	public static string MetadataStr;
	public static string mDownloadURL;
	public static string mBuyURL;
	public static string mName;
	public static string mType;
	public static string mLightmapURL;
	public static string mLockDownloadURL;
	public static string mADImgURL;
	public static string mADURL;
	public static string mID ;
	public static string mAdID;
	public static string mLoadSceneName;
	public UIButton LockBtn;
	public UIButton BuyBtn;
	public GameObject VideoObj;
	public GameObject VideoIconObj;
	public GameObject LocErrorUI;

	/// <summary>
	/// Display time passed to ADImage.ShowADImage for each ad.
	/// </summary>
	public static int AdImgShowSeconds=4;

	ADImage adImage;
	public void ShowVideoObjects(bool show)
	{
		VideoObj.SetActive(show);
	}

	void Start ()
	{
		mCloudRecoBehaviour = GetComponent<CloudRecoBehaviour>();
		if (mCloudRecoBehaviour)
		{
			mCloudRecoBehaviour.RegisterEventHandler(this);
		}


		// Location updates start at once and feed ReceiveLocOnly, which only caches coordinates; a
		// cached fix lets OnNewSearchResult request shops without waiting.
		LMLocation mylocation = GetComponent<LMLocation>();
		
		if (mylocation == null)
		{
			mylocation = gameObject.AddComponent<LMLocation>();
		}
		mylocation.StartLoc ();
		mylocation.ReceLoc+=ReceiveLocOnly;
	}



	public void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult)
	{
		// Results whose MetaData is null are ignored entirely.
		if (targetSearchResult.MetaData != null)
		{
			DownloadController._bGetMetadata=true;
			MetadataStr = targetSearchResult.MetaData;
			
			JsonData jsonData = JsonMapper.ToObject(targetSearchResult.MetaData);

			mID = (string)jsonData ["id"];
			mType = (string)jsonData["type"];
			mName = (string)jsonData["name"];
			
		
			// The lock button is shown and enabled only when the metadata carries
			// "lockandroidurl"; "lockscenename" is read alongside it.
			if(jsonData.ContainsKey("lockandroidurl"))
			{
				mLockDownloadURL = (string)jsonData ["lockandroidurl"];
				mLoadSceneName = (string)jsonData["lockscenename"];
				LockBtn.gameObject.SetActive(true);
				LockBtn.isEnabled=true;
			}else{
				mLockDownloadURL = null;
				LockBtn.isEnabled=false;
				LockBtn.gameObject.SetActive(false);
			}
		
			// DownloadController.IsHaveLightmap follows the presence of a lightmap URL;
			// SendAdIDToBackground relies on it to decide whether a lightmap bundle needs
			// unloading.
			if(jsonData.ContainsKey("lightmapurlandroid"))
			{
				mLightmapURL = (string)jsonData ["lightmapurlandroid"];
				DownloadController.IsHaveLightmap=true;
			}else{
				DownloadController.IsHaveLightmap=false;
				mLightmapURL = null;
			}
			mDownloadURL = (string) jsonData["url"];
			
			// A new form is made per result; ReceiveLoc and RequestShopURL add their fields to
			// this same form, so it must exist before either runs.
			form = new WWWForm();
			// "only" equal to "1" requests by target id with no coordinates. Otherwise coordinates
			// are needed, and exactly zero in either one counts as no fix yet.
			if((string)jsonData["only"]=="1")
			{
				requestURL = "http://203.0.113.10/xwtest/pic.php";
				form.AddField("id",mID);
				
				www = new WWW(requestURL,form);
				
				StartCoroutine(WaitForRequest(www));
			}
			else if(longitude==0||latitude==0)
			{
				LMLocation mylocation = GetComponent<LMLocation>();
				if(mylocation==null)
				{
					mylocation = this.gameObject.AddComponent<LMLocation>();
				}
				mylocation.StartLoc ();
				
				// Removing before adding keeps at most one ReceiveLoc subscription when several
				// results arrive before a fix.
				mylocation.ReceLoc-=ReceiveLoc;
				mylocation.ReceLoc+=ReceiveLoc;
			
			}else{
				RequestShopURL();
			}


		}
	}


	//ReceiveLocOnly : 仅仅接收位置信息，不执行寻找最近距离的商店
	//ReceiveLoc : 收到了位置信息和其他信息
	public void ReceiveLocOnly(LMLocation loc,string info)
	{
		// Subscription stays in place, so coordinates keep updating. The explicit casts expect
		// "longitude" and "latitude" to parse as doubles.
		JsonData locationData = JsonMapper.ToObject(info);
		longitude = (double)locationData["longitude"];
		latitude = (double) locationData["latitude"];
	}
	/// <summary>
	/// Unsubscribes itself first, so one fix produces one shop request. It then caches the
	/// coordinates and posts the target id with longitude and latitude.
	/// </summary>
	public void ReceiveLoc(LMLocation loc,string info)
	{
		loc.ReceLoc-=ReceiveLoc;
		JsonData locationData = JsonMapper.ToObject(info);
		longitude = (double)locationData["longitude"];
		latitude = (double) locationData["latitude"];
		
		//info格式  {"latitude":xxx,"longitude":xxx......}
		
		requestURL = "http://203.0.113.10/xwtest/findshop.php";
		form.AddField("picid",mID);
		form.AddField("lng",longitude.ToString());
		form.AddField("lat",latitude.ToString());

		
		www = new WWW(requestURL,form);
		
		StartCoroutine(WaitForRequest(www));
		
	}
	/// <summary>
	/// Same request as ReceiveLoc, but it uses the coordinates already cached.
	/// </summary>
	private void RequestShopURL()
	{
		requestURL = "http://203.0.113.10/xwtest/findshop.php";
		form.AddField("picid",mID);
		form.AddField("lng",longitude.ToString());
		form.AddField("lat",latitude.ToString());

		
		www = new WWW(requestURL,form);
		
		StartCoroutine(WaitForRequest(www));
	}
	/// <summary>
	/// The URL travels through OpenWebAlone's static field, which outlives the level load to build
	/// index 3.
	/// </summary>
	private void OpenWeb(string url)
	{
		OpenWebAlone.URL_Static = url;
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(3);
	}
	private void PauseCloReco()
	{
		// Looks the behaviour up in the scene instead of using the cached field; disabling
		// recognition keeps new results from arriving while the scene is left.
		CloudRecoBehaviour cloudRecoBehaviour  = FindObjectOfType(typeof(CloudRecoBehaviour)) as CloudRecoBehaviour;
		
		cloudRecoBehaviour.CloudRecoEnabled = false;
	}
	private void ContinueCloReco()
	{
		CloudRecoBehaviour cloudRecoBehaviour  = FindObjectOfType(typeof(CloudRecoBehaviour)) as CloudRecoBehaviour;
		
		cloudRecoBehaviour.CloudRecoEnabled = true;
	}


	/// <summary>
	/// Raw JSON of the last successful shop reply; OpenWebOnClick and RayScript look up keys in it
	/// later.
	/// </summary>
	public static string requestResult;
	string requestURL;
	private WWW www;
	private WWWForm form;

	/// <summary>
	/// Zero in either coordinate means no fix yet (see OnNewSearchResult).
	/// </summary>
	double longitude;
	double latitude;
	public static string ShowMsg;
	IEnumerator WaitForRequest(WWW www)
	{
		// On an error the coroutine only logs, so the buy button and type handling stay untouched.
		yield return www;
		
		// check for errors
		if (www.error != null)
		{
			Debug.Log("fail to request..." + www.error);
		}
		else if (www.isDone) {
			
			requestResult = www.text;
			
			JsonData  jDataFromRequest= JsonMapper.ToObject(requestResult);
			mBuyURL = (string)jDataFromRequest["info"];
			
			BuyBtn.isEnabled=true;
			
			
			mADImgURL = (string) jDataFromRequest["adPic"];
			// An ad is shown only when "adPic" is non-empty and no ad is up. The static
			// IsAdShowing is set before showing and cleared in OnAdShownOver, so results do not
			// stack ads.
			if(!string.IsNullOrEmpty(mADImgURL))
			{
				adImage = GetComponent<ADImage>();
				
				// Handlers are attached only when the component is first added, so repeated
				// results do not subscribe twice.
				if (adImage == null)
				{
					adImage = gameObject.AddComponent<ADImage>();
					adImage.OnClick += OnClickImage;
					adImage.OnComplete += OnAdShownOver;
				}
				if(!ADImage.IsAdShowing)
				{
					ADImage.IsAdShowing = true;

					// Both sides are four fifths of screen width, with integer division first:
					// 1080 gives 216*4 = 864, and 1082 gives the same.
					adImage.ShowADImage(Screen.width/5*4, Screen.width/5*4,AdImgShowSeconds, mADImgURL);
					
					mADURL =(string) jDataFromRequest["adInfo"];
					
					// The ad id falls back to the recognized target's id when the reply has none.
					if(jDataFromRequest.ContainsKey("id"))
					{
						mAdID = (string)jDataFromRequest["id"];
					}else{
						mAdID = mID;
					}
				}

			}


			// "video" turns off the download and plays mDownloadURL on the video object.
			if(mType=="video")
			{
				DownloadController.IsNeedDownload=false;
				ShowVideoObjects(true);
				VideoPlaybackBehaviour myVideoBehaviour = VideoObj.GetComponent<VideoPlaybackBehaviour>();
				if(myVideoBehaviour!=null)
				{

					// Unloads any previous clip first. Playback resumes from the player's current
					// position only if the load succeeds.
					myVideoBehaviour.VideoPlayer.Unload();
					if(myVideoBehaviour.VideoPlayer.Load(mDownloadURL,VideoPlayerHelper.MediaType.ON_TEXTURE_FULLSCREEN,false,0))
					{
						myVideoBehaviour.VideoPlayer.Play(true,myVideoBehaviour.VideoPlayer.GetCurrentPosition());
					}
				}
			}
			else if(mType=="web")
			{
				// "web" pauses recognition and opens the buy URL, if one was returned.
				PauseCloReco();
				
				DownloadController.IsNeedDownload=false;
				if(!string.IsNullOrEmpty(mBuyURL))
				{
					OpenWeb(mBuyURL);
				}
				
			}
			else if(mType =="UI") 
			{
				// "UI" hands the lock scene URL, scene name and target data to LoadingAsy and
				// OpenUIController, then loads level 1. Nothing loads without a lock URL in the
				// metadata.
				PauseCloReco();
				
				DownloadController.IsNeedDownload=false;
				if(!string.IsNullOrEmpty(mLockDownloadURL))
				{
					LoadingAsy.DownLoadURL = mLockDownloadURL;
					LoadingAsy.LoadSceneName = mLoadSceneName;
					OpenUIController.mDownloadURL = mDownloadURL;
					OpenUIController.mBuyURL = mBuyURL;
					OpenUIController.mName = mName;
					Resources.UnloadUnusedAssets();
					
					Application.LoadLevel(1);
				}
			}
			else {
				// Any other type hides the video and sets IsNeedDownload, so DownloadController
				// handles the content.
				ShowVideoObjects(false);
				DownloadController.IsNeedDownload=true;
			}
		}
	}
	void OnClickImage(ADImage adImage)
	{
		// A click is reported only when the reply gave an ad link; that link opens after the
		// report succeeds.
		if(mADURL!=null)
		{
			string adClickURL = "http://203.0.113.10/xwtest/shopclickad.php";
			
			WWWForm adWWWForm = new WWWForm();
			adWWWForm.AddField("id",mAdID);
			
			WWW adWWW = new WWW(adClickURL, adWWWForm);
			
			StartCoroutine(SendAdIDToBackground(adWWW));
		}
	}
	void OnAdShownOver(ADImage adImage)
	{
		Debug.Log("Advertisement show over");
		ADImage.IsAdShowing = false;
	}
	IEnumerator SendAdIDToBackground(WWW www)
	{
		// A failed report leaves the link unopened. An in-progress download has its bundles
		// unloaded with false, which keeps loaded objects, before the scene is left.
		yield return www;
		
		// check for errors
		if (www.error != null)
		{
			Debug.Log("fail to request..." + www.error);
		}
		else if (www.isDone) {
			
			//打开广告链接
			if(DownloadController._boIsDownloading)
			{
				DownloadController.bundle.assetBundle.Unload(false);
				
				if(DownloadController.IsHaveLightmap)
				{
					DownloadController.LightmapBundle.assetBundle.Unload(false);
				}
				
				DownloadController._boIsDownloading = false;
			}

			OpenWeb(mADURL);
		}
	}
	public void OnStateChanged (bool scanning)
	{
		// On rescanning, buy and ad URLs are cleared and the buttons disabled so a stale result's
		// links cannot be used; mID and requestResult are kept.
		if(scanning)
		{
			mBuyURL = null;
			mADImgURL = null;
			mADURL = null;
			LockBtn.isEnabled = false;
			BuyBtn.isEnabled = false;
			LockBtn.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// The remaining interface callbacks have empty bodies.
	/// </summary>
	public void OnInitError(TargetFinder.InitState initError) 
	{ }
	public void OnInitialized() 
	{ }
	public void OnUpdateError(TargetFinder.UpdateState updateError) 
	{ }
}
