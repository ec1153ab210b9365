/*
 * While the left mouse button is held, raycasts from MainCamera each frame. A hit on TargetObjName
 * builds a bundle URL from DownLoadSceneName and hands it and the name to LoadingHorizontal before
 * loading build index 4.
 */
using UnityEngine;

public class RayScriptToEnterNewScene : MonoBehaviour {

	public string TargetObjName;
	public string DownLoadSceneName;
	public Camera MainCamera;
	
	
	// Update is called once per frame
	void Update () {
		
		// True on every frame while held, not only on the press.
		if (Input.GetMouseButton(0))
		{
			Ray ray = MainCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				GameObject hitObj = hit.collider.gameObject;
				if(hitObj.name == TargetObjName)
				{
					EnterNewScene ();
				}
				
			}
			
		}
	}
	
	
	
	void EnterNewScene()
	{
		// The scene name is concatenated into a fixed path, so it must match the bundle's file
		// name.
		string DownLoadURL = "http://assets.example/Scene%2FAndroid%2F"+DownLoadSceneName+"Android.unity3d";
		
		LoadingHorizontal.DownLoadURL = DownLoadURL;
		LoadingHorizontal.LevelName = DownLoadSceneName;
		
		
		Application.LoadLevel(4);
	}
}
