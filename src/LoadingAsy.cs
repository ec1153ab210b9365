using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// Loading scene. It either downloads and opens a named scene, or loads the scene at LevelIndex.
/// </summary>
public class LoadingAsy : MonoBehaviour {


	private AsyncOperation asyncOperation = null;

	//扫描图片成功下载模型数据，再读取LoadingScene时候，保存SenceIndex的值 正常情况下的参数为0 
	public static int LevelIndex;
	
	public UILabel MsgLabel;
	public UIProgressBar ProgressBar;


	//解析下载下来的数据
	private JsonData jData;
	
	//需要下载的实物资源地址
	public static string DownLoadURL;

	//需要加载的实物场景的名字
	public static string LoadSceneName;

	public static WWW bundle;

	// Use this for initialization
	void Start () {

		if(!string.IsNullOrEmpty( LoadSceneName)){

			//判断是否有下载路径
			if(!string.IsNullOrEmpty(DownLoadURL)){
				//将下载得到的加载场景信息传入BackComtroller脚本中
				BackComtroller.mDownloadSceneInfo.downloadSceneName = LoadSceneName;
				BackComtroller.mDownloadSceneInfo.downloadSceneURL = DownLoadURL;


				StartCoroutine( DownLoadScene(DownLoadURL));
			}
			else{
				// A scene name without a URL falls back to scene 0, and the name is cleared.
				LoadSceneName = null;
				LevelIndex = 0;
				StartCoroutine( LoadingSceneAsy());
			}
		}
		else{
			StartCoroutine( LoadingSceneAsy() );
		}

	}

	// Update is called once per frame
	void Update () {
		if(!string.IsNullOrEmpty( LoadSceneName )){

			// This runs while LoadSceneName is set, so bundle must already exist. The name is
			// cleared once the scene load begins or the download fails.
			ProgressBar.value = bundle.progress;
			MsgLabel.text = "正在下载资源，请稍后...";

			if(bundle.progress >= 1f){
				MsgLabel.text = "资源下载完成，正在载入...";
			}
		}
	}

	//下载实物场景
	IEnumerator DownLoadScene(string path){
		
		bundle = WWW.LoadFromCacheOrDownload(path,4);
		
		yield return bundle;

		// The scene in the bundle can be loaded once the bundle itself is. A failed download falls
		// back to scene 0, as a scene name without a URL does.
		if(bundle.error == null && bundle.assetBundle){
			StartCoroutine(LoadingSceneAsy(LoadSceneName));
		}
		else{
			LoadSceneName = null;
			DownLoadURL = null;
			LevelIndex = 0;
			StartCoroutine( LoadingSceneAsy());
		}

	}


	IEnumerator LoadingSceneAsy(){

		yield return asyncOperation = Application.LoadLevelAsync(LevelIndex);
			
	}

	//异步加载实物场景
	IEnumerator LoadingSceneAsy(string levelname){
		// The statics are cleared first, so returning to this scene later does not download again.
		LoadSceneName = null;
		DownLoadURL = null;

		yield return asyncOperation = Application.LoadLevelAsync(levelname);

	}
}
