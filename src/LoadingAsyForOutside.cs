using UnityEngine;

//场景的一下标： 0 照片； 1 Loading； 2 扫描；3 打开网页；4 室内；5 场景详细
public class LoadingAsyForOutside : MonoBehaviour {


	//下载某实物场景

	public void LoadScene(string SceneName){
	
		// The scene name is put into the asset URL, followed by "Android.unity3d".
		string DownLoadURL = "http://assets.example/Scene%2FAndroid%2F" + SceneName + "Android.unity3d";	

		//记录是否需要在WelcomeScene场景中返回到推荐的场景
		WelcomeScene.IsNeedEnterTuiJian = true;

		LoadingAsy.DownLoadURL = DownLoadURL;
		LoadingAsy.LoadSceneName = SceneName;
		// Scene 1 is LoadingAsy's loading scene, which reads the two statics set here.
		Application.LoadLevel(1);

	}

}
