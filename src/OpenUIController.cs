/*
 * Holds target data handed over by MyMetadataFromCloud for the "UI" scene and returns to level 1
 * on Escape. LoadAsset waits briefly, then waits for LoadingAsy's bundle, instantiates its main
 * asset and unloads the bundle while keeping the instance.
 */
using UnityEngine;
using System.Collections;
using LitJson;
public class OpenUIController : MonoBehaviour {
	
	public static string mDownloadURL;
	public static string mBuyURL;
	public static string mName;
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackToMoYan();
		}
	}
	IEnumerator LoadAsset(string path)
	{
		yield return new WaitForSeconds(0.2f);
		yield return LoadingAsy.bundle;
		yield return Instantiate(LoadingAsy.bundle.assetBundle.mainAsset);
		LoadingAsy.bundle.assetBundle.Unload(false);
		
	}
	
	/// <summary>
	/// Forces portrait and sets LoadingAsy.LevelIndex before loading level 1; the final
	/// Unload(true) also destroys objects made from the bundle.
	/// </summary>
	void BackToMoYan()
	{
		if(Screen.orientation!=ScreenOrientation.Portrait)
		{
			Screen.orientation = ScreenOrientation.Portrait;
		}
		LoadingAsy.LevelIndex = 2;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Application.LoadLevel(1);
		LoadingAsy.bundle.assetBundle.Unload(true);
	}
	
}
