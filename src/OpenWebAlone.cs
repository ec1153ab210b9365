/*
 * Opens the URL that other scenes leave in URL_Static when this scene starts, and reopens it when
 * the app resumes unless the user has left. IsStraight goes along with each open and is reset to
 * false right after, so it covers one open only. ExitWebScene chooses the way back from the lists
 * in AllStateName.
 */
using UnityEngine;
using System.Collections;

public class OpenWebAlone : MonoBehaviour
{
	public static string URL_Static  = null;
	public static bool IsStraight = false;//i置true时，表示从商汇界面打开界面，不用返回到before了
	private OpenWeb openWeb;
	/// <summary>
	/// Set by ExitWebScene so a resume during exit does not reopen the page.
	/// </summary>
	private bool isLeave = false;
	
	void Start ()
	{

		isLeave = false;
		openWeb = new OpenWeb ();
		if(URL_Static!=null)
		{
			openWeb.OpenURL(URL_Static,IsStraight);
			IsStraight = false;
		}
	

	}
	
	
	void OnApplicationPause(bool pause)
	{
		// Only resume triggers a reopen, delayed 0.2 s by DelayOpenWeb.
		if(!pause)
		{
			StartCoroutine(DelayOpenWeb());
			
		}
	}

	
	public void ExitWebScene()
	{
		//DownloadSceneName	storing  id and sceneName for downloading and opening another scene
		if (AllStateName.DownloadSceneName.Count >1 )
			//当存放下载场景名的列表中存储的数量大于1，即重新进入过至少一次MagicForest
		{
			// The last loading-URL and ground entries are dropped only while more than one
			// remains. When the second stored scene name matches the fixed name, the newest stored
			// scene and URL go to LoadingAsy and level 1 loads; other cases use
			// BackComtroller.BackBtn.
			if(AllStateName.isLoadingURLName.Count>1)
			{
				AllStateName.isLoadingURLName.RemoveAt(AllStateName.isLoadingURLName.Count-1);
				AllStateName.LeveGround.RemoveAt(AllStateName.LeveGround.Count-1);
			}
			if(AllStateName.DownloadSceneName[1]=="Demo_VRZhanTing_20150710")
			{
				AllStateName.isDoPressBackButton = true;
				LoadingAsy.LoadSceneName = AllStateName.DownloadSceneName[AllStateName.DownloadSceneName.Count-1];
				LoadingAsy.DownLoadURL = AllStateName.DownloadSceneURL[AllStateName.DownloadSceneURL.Count-1];
				Application.LoadLevel(1);
			} else {
				gameObject.GetComponent<BackComtroller> ().BackBtn ();
			}
		} else {
			gameObject.GetComponent<BackComtroller> ().BackBtn ();
		}
		isLeave = true;
	}
	public void OpenWebWithURL(string url)
	{
		if(url!=null)
		{
			openWeb.OpenURL(url,IsStraight);
			IsStraight = false;
			
			
		}
	}
	IEnumerator DelayOpenWeb()
	{
		yield return new WaitForSeconds (0.2f);
		if (!isLeave && URL_Static != null) {
			openWeb.OpenURL (URL_Static,IsStraight);
			IsStraight = false;
		}
	}
}
