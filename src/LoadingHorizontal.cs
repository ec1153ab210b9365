using UnityEngine;
using System.Collections;

/// <summary>
/// Loading screen that either downloads a guide-page bundle or loads scene 2 asynchronously.
/// </summary>
public class LoadingHorizontal : MonoBehaviour {

	private AsyncOperation asyncOperation = null;
	
	//扫描图片成功下载模型数据，再读取LoadingScene时候，保存SenceIndex的值 
	public static int LevelIndex;
	
	public UILabel MsgLabel;
	public UIProgressBar ProgressBar;
	
	//需要下载的引导页资源地址
	public static string DownLoadURL;
	
	//需要加载的引导页资源的场景名字
	public static WWW Ast;
	public static string LevelName;
	
	// Use this for initialization
	void Start () {
		
		if(!string.IsNullOrEmpty(LevelName)){
			
			StartCoroutine(DownLoadAst(DownLoadURL));

		}
		else{
			LevelIndex = 2;
			StartCoroutine( LoadingSceneAsy() );

		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Ast is read only when DownLoadURL is set. The other branch needs asyncOperation, which
		// is assigned in LoadingSceneAsy.
		if(!string.IsNullOrEmpty(DownLoadURL)){

			ProgressBar.value = Ast.progress;
			MsgLabel.text = "正在下载资源，请稍后...";
			
			if(Ast.progress >= 1f){
				MsgLabel.text = "资源下载完成，正在载入...";
			}
		}
		else
		{
			ProgressBar.value = asyncOperation.progress;		
		}


	}
	
	//下载实物场景
	IEnumerator DownLoadAst(string path){
		
		Ast = WWW.LoadFromCacheOrDownload(path,4);
		
		yield return Ast;

		// The download must be finished and the bundle loaded before the named level loads, because
		// the scene comes from that bundle. A failed download goes to scene 2.
		if(Ast.error != null){
			LevelIndex = 2;
			StartCoroutine( LoadingSceneAsy() );
		}
		else if(Ast.assetBundle && !string.IsNullOrEmpty(LevelName)){
			Application.LoadLevel(LevelName);
		}
	}
	
	
	IEnumerator LoadingSceneAsy(){
		LevelName = null;
		yield return asyncOperation = Application.LoadLevelAsync(LevelIndex);
		
	}
	
}
