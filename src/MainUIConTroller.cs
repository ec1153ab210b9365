/*
 * Handles the product-view buttons: buying, sharing, screenshots and switching between scan scene
 * 2 and the lock scene through loading scene 1. Scene changes hand data on through statics.
 * LoadingAsy.LoadSceneName and DownLoadURL select a downloaded scene, LoadingAsy.LevelIndex
 * selects a built-in one, LockController.LockMetadataStr carries the metadata and
 * OpenWebAlone.URL_Static holds the page for scene 3. Leaving during a download unloads
 * DownloadController's bundles.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class MainUIConTroller : MonoBehaviour {
	//以下变量需要赋值
		public GameObject LockBtnObj;
		public GameObject BuyBtnObj;
		public GameObject ShareBtnObj;
		
		public GameObject ScreenShotNotice;//截图完成提示
		private string URL;	//购买的URL，在分享时赋值给分享URL
		private string LockSceneURL;   //元数据中加载的场景URL
		private string LockSceneName;   //元数据中加载的场景名字


	// Use this for initialization
	void Start () {
		
		ShareSDK.open("YOUR_SHARESDK_APP_KEY");	
		ShareSDK.setCallbackObjectName("Camera");

		//当加载场景为实物场景时，解锁时，心形锁"购买" 下面的按钮无效
		if(Application.loadedLevel == 2){
			LockBtnObj.GetComponent<UIButton>().isEnabled = false;
			BuyBtnObj.GetComponent<UIButton>().isEnabled = false;
		}
	}
	
		// Update is called once per frame
	void Update () {
	//点击Android手机上的返回键，释放资源
		if(Input.GetKeyDown(KeyCode.Escape)){

			if(Application.loadedLevel == 2){
				// In scene 2, Escape only frees bundles and memory; it loads no scene.
				BackToStartScene();
			}
		}
	}

	//点击购买按钮
	public void EnterShopBtn(){
		//点击直接寄跳转的购买按钮
		URL = MyMetadataFromCloud.mBuyURL;
    //释放下载的AT
		if(DownloadController._boIsDownloading == true){
			// Clearing _boIsDownloading after the unload stops DownloadController.Update from
			// running its progress block.
			DownloadController.bundle.assetBundle.Unload(false);
			if(DownloadController.IsHaveLightmap == true)
				DownloadController.LightmapBundle.assetBundle.Unload(false);
			DownloadController._boIsDownloading = false;
		}

		OpenWeb(URL);

	}

	/// <summary>
	/// 打开URL
	/// </summary>
	/// <param name="url">URL.</param>
	public void OpenWeb(string url){

		// An empty URL does nothing, so no scene change happens when there is no buy link.
		if(!string.IsNullOrEmpty(url)){
			BackComtroller.BackTo = BackToEnum.MoYan;
			OpenWebAlone.URL_Static = url;
			
			Application.LoadLevel(3);
			Resources.UnloadUnusedAssets();
		}
	
	}

	/// <summary>
	/// 释放下载的资源
	/// </summary>
	public void BackToStartScene(){

		if(DownloadController._boIsDownloading == true){
			DownloadController.bundle.assetBundle.Unload(false);
			if(DownloadController.IsHaveLightmap == true)
				DownloadController.LightmapBundle.assetBundle.Unload(false);
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

	}

	public void BackToMoYanScene(){
		if(DownloadController._boIsDownloading == true){
			DownloadController.bundle.assetBundle.Unload(false);
			if(DownloadController.IsHaveLightmap == true)
				DownloadController.LightmapBundle.assetBundle.Unload(false);
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Application.LoadLevel(2);
	}


	//分享
	public void ShareBtn(){


		// The share link prefers SingleProductBuy.ShareURL and falls back to its BuyURL. If the
		// component is absent, it uses the metadata buy URL.
		if(gameObject.GetComponent<SingleProductBuy>() != null){
			
			if(!string.IsNullOrEmpty(gameObject.GetComponent<SingleProductBuy>().ShareURL) ){
				URL = gameObject.GetComponent<SingleProductBuy>().ShareURL;
			}
			else{
				URL = gameObject.GetComponent<SingleProductBuy>().BuyURL;
			}
		}
		else{
			URL = MyMetadataFromCloud.mBuyURL;
		}
		
		Hashtable shareContent = new Hashtable();
		shareContent["content"] ="this is a test content";     //分享内容
		shareContent["image"]="http://assets.example/image%2FLOGO_256a.JPG";  //分享图片
		shareContent["title"]="示例应用";  	//标题
		shareContent["description"]="test description"; //描述
		shareContent["url"]= URL; 	//网络路径
		shareContent["type"]=System.Convert.ToString((int)ContentType.News);	//内容类型 图片 url等
		shareContent["siteUrl"]="http://www.brand.example/";  //链接
		shareContent["site"]="ShareSDK";//链接名
		shareContent["musicUrl"]="http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";
		
		// The menu is anchored at 100, 100 with an upward arrow, and results come back through
		// ShareResultHandler.
		ShareSDK.showShareMenu(null,shareContent,100, 100, MenuArrowDirection.Up,ShareResultHandler);

	}

	public void LockBtn(){

		if(Application.loadedLevel == 2){

			//加载场景所需数据
			LoadingAsy.LoadSceneName =  MyMetadataFromCloud.mLoadSceneName;
			LoadingAsy.DownLoadURL = MyMetadataFromCloud.mLockDownloadURL;

			//传递锁元数据
			LockController.LockMetadataStr = MyMetadataFromCloud.MetadataStr;

			Resources.UnloadUnusedAssets();
			Application.LoadLevel(1); //LoadingScene

		}else{
			// Outside scene 2, LevelIndex 2 makes the loading scene go on to scene 2.
			System.GC.Collect();

			LoadingAsy.LevelIndex = 2;
			Application.LoadLevel(1);
			Resources.UnloadUnusedAssets();
		}
	}

	//截图
	public void TakeScreenShot(){

		// The save and the notice run as separate coroutines, so the notice's timing does not wait
		// for the save to finish.
		StartCoroutine( ScreenshotManager.Save("EsayLife","EsayLife",false));

		StartCoroutine( ShowScreenShotNotice() );
	}

	/// <summary>
	/// 分享后回调的函数
	/// </summary>
	void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end){
		
		if(state == ResponseState.Success){
			
			print("share result :");
			print(MiniJSON.jsonEncode(shareInfo));
			
		} else if (state == ResponseState.Fail) {
			
			print ("fail! error code = " + error ["error_code"] + "; error msg = " + error ["error_msg"]);
			
		} else if (state == ResponseState.Cancel){
			
			print ("cancel !");
		}
	}

	/// <summary>
	/// 解锁或上锁：加载对应的场景
	/// 静态方法，供双击事件调用
	/// </summary>
	public static void EnterLockOrUnLock(){
		//加载场景所需数据
		
		if(Application.loadedLevel == 2){


			// These are the same steps as LockBtn, kept static so that DoubleTapToEnterLock can
			// call them without an instance.
			LoadingAsy.LoadSceneName = MyMetadataFromCloud.mLoadSceneName;
			LoadingAsy.DownLoadURL = MyMetadataFromCloud.mLockDownloadURL;
			
			//传递锁元数据			
			LockController.LockMetadataStr = MyMetadataFromCloud.MetadataStr;
			
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(1); //LoadingScene
			
		}else{
			System.GC.Collect();
			
			LoadingAsy.LevelIndex = 2;
			Application.LoadLevel(1);
			Resources.UnloadUnusedAssets();
		}
	}

	private IEnumerator ShowScreenShotNotice(){
		
		// The notice appears 1.5 s after the request and hides again 1.5 s later.
		yield return new WaitForSeconds(1.5f);
		
		ScreenShotNotice.SetActive(true);
		
		yield return new WaitForSeconds(1.5f);
		
		ScreenShotNotice.SetActive(false);

	
	}

		
}
