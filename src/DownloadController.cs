/*
 * Downloads and instantiates the model for a cloud-recognised image target, optionally installing
 * a lightmap bundle first, and drives the download progress UI. Update starts this once the match,
 * metadata and need-download flags are set and no download is running, and sets _bIsInstantiate so
 * the same match starts it only once. A new lightmap URL runs DownloadLightmapAsset, which
 * installs the lightmaps and then starts LoadMainCacheGameObject; a repeated URL goes straight to
 * the model. The static bundles and _boIsDownloading are shared with MainUIConTroller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;

public class DownloadController : MonoBehaviour {

	public static WWW bundle;
	public static WWW LightmapBundle;
	public static bool _bIsInstantiate=false;
	public static bool IsNeedDownload;
	public static bool IsHaveLightmap;
	public static bool _boIsDownloading = false;//bool值 是否需要显示下载用的UI界面，确保资源下载是唯一的，表示当前正在下载资源
	public static string DownloadURL;		//服务器下载资源的地址
	
	
	public GameObject UIDownloading;
	public GameObject ProgressBar;
	public UILabel UI_DownloadingMsg;
	private UISlider progressBarSlider;
	
	private string ImgTarName;//图像的名称

	public GameObject UI_Scaning; //扫描的时的背景

	public static bool _bGetMetadata=false;//是否获取元数据
	
	void Start(){
		
		progressBarSlider = ProgressBar.GetComponent<UISlider>();

		if (Screen.orientation != ScreenOrientation.Portrait) {
			Screen.orientation = ScreenOrientation.Portrait;
		}

	}
	
	
	void Update(){

		//成功匹配到图片｜匹配到模型需要的原始数据｜获取到模型下载需要的数据｜匹配成功且未实例化	
		if(CloudRecoTrackableEventHandler.IsMatch && !_bIsInstantiate && _bGetMetadata && IsNeedDownload && !_boIsDownloading){
			_bIsInstantiate = true;
			DownloadURL = MyMetadataFromCloud.mDownloadURL;
			ImgTarName = MyMetadataFromCloud.mName;

			if(IsHaveLightmap){
				// A match whose lightmap URL equals the last one loaded skips the lightmap
				// download. isLightmapDone stays true from that earlier load, so the progress UI
				// shows the model bundle.
				if(lastLightmapURL == MyMetadataFromCloud.mLightmapURL){
					StartCoroutine(LoadMainCacheGameObject(DownloadURL));
				}
				else{
					// Clearing the old lightmaps and textures first keeps DownloadLightmapAsset
					// from appending to the previous set.
					LightmapSettings.lightmaps = null;
					lightmapTexture.Clear();
					isLightmapDone = false;
					StartCoroutine(DownloadLightmapAsset());
				}


			}
			else{
				StartCoroutine(LoadMainCacheGameObject(DownloadURL));

			}
		}
		
		//如果正在下载
		if(_boIsDownloading){
					
			UIDownloading.SetActive(true);
			
			if(IsHaveLightmap){

				// Until the lightmaps are installed the bar follows LightmapBundle; after that it
				// follows the model bundle.
				if(isLightmapDone){
					
					progressBarSlider.value = bundle.progress;
					
					if(bundle.progress == 1){
						UI_DownloadingMsg.text="下载完成，正在载入...";					
					}
					else{
						UI_DownloadingMsg.text = "正在下载3D资源，请稍后...";
					}	
				}
				else{
					progressBarSlider.value = LightmapBundle.progress;
					UI_DownloadingMsg.text = "正在下载灯光资源，请稍后...";
				}
			}
			else{

				progressBarSlider.value = bundle.progress;
				
				if(bundle.progress == 1){
					UI_DownloadingMsg.text="下载完成，正在载入...";					
				}
				else{
					UI_DownloadingMsg.text = "正在下载资源，请稍后...";
				}
			}
		}
	}
	
	IEnumerator LoadMainCacheGameObject(string path){

		// The version 4 is part of the cache key: the same URL with the same version loads from
		// the cache instead of downloading again.
		bundle = WWW.LoadFromCacheOrDownload(path, 4);

		_boIsDownloading = true;

		yield return bundle ;

		// A failed download hides the progress UI, so the next match can download again.
		if(bundle.error != null){
			_boIsDownloading = false;
			UIDownloading.SetActive(false);
			yield break;
		}

		// Instantiation waits while ADImage.IsAdShowing is set, polling every 0.2 s.
		while (ADImage.IsAdShowing) {
						yield return new WaitForSeconds(0.2f);
				}


		yield return Instantiate(bundle.assetBundle.mainAsset);

		_boIsDownloading = false;
		
		UIDownloading.SetActive(false);

		// Unload(false) frees the bundle data but keeps the instantiated objects and the assets
		// they use.
		bundle.assetBundle.Unload(false);
	}

	private List<Texture2D> lightmapTexture = new List<Texture2D>();
	private LightmapData[] lmData;
	private int lightmapCount;

	private bool isLightmapDone = false;

	private string lastLightmapURL;


	IEnumerator DownloadLightmapAsset(){

		_boIsDownloading = true;

		LightmapBundle = new WWW(MyMetadataFromCloud.mLightmapURL);

		yield return LightmapBundle;

		if(LightmapBundle.error == null){

			Object[] lightmapObj = LightmapBundle.assetBundle.LoadAll();

			for(int i=0;i<lightmapObj.Length ;i++){

				// The as cast yields null for any bundle object that is not a Texture2D, and that
				// null still takes a lightmap slot.
				lightmapTexture.Add(lightmapObj[i] as Texture2D);
			}

			lightmapCount = lightmapTexture.Count;

			lmData = new LightmapData[lightmapCount];
			for(int i=0 ;i < lightmapCount ;i++){

				LightmapData lightmap = new LightmapData();
				lightmap.lightmapFar = lightmapTexture[i];
				lmData[i] = lightmap;

			}
			LightmapSettings.lightmaps = lmData;

			// StartCoroutine runs LoadMainCacheGameObject up to its first yield at once. So bundle
			// is assigned before isLightmapDone turns true and Update starts reading
			// bundle.progress.
			StartCoroutine(LoadMainCacheGameObject(DownloadURL));
			isLightmapDone = true;
			LightmapBundle.assetBundle.Unload(false);
			lastLightmapURL = MyMetadataFromCloud.mLightmapURL;
		}
		else{
			_boIsDownloading = false;
			UIDownloading.SetActive(false);
		}
		
	}



	/// <summary>
	/// 暂停云端识别视图
	/// </summary>
	void PauseCloReco(){
		CloudRecoBehaviour cloudrecobehaviour = (FindObjectOfType(typeof(CloudRecoBehaviour)) as CloudRecoBehaviour);
		cloudrecobehaviour.CloudRecoEnabled = false;

	}
	
	/// <summary>
	/// 继续云端识别
	/// </summary>
	void ContinueCloReco(){
		CloudRecoBehaviour cloudrecobehaviour = (FindObjectOfType(typeof(CloudRecoBehaviour)) as CloudRecoBehaviour);
		cloudrecobehaviour.CloudRecoEnabled = true;
	}
}
