/*
 * Each touch that begins is raycast from the main camera; hitting TargetObjName opens the URL
 * stored under KeyName in the last shop reply. This works only in level 2, sets BackComtroller to
 * return to MoYan, and loads build index 3 via OpenWebAlone's static URL.
 */
using UnityEngine;
using LitJson;

public class RayScript : MonoBehaviour {

	public string TargetObjName;
	public string KeyName;
	void Update () 
	{


		int numOfTouches = Input.touchCount;
		
	
		
		// Every touch is checked, so several touches in one frame can each trigger.
		for (int i = 0; i < numOfTouches; ++i)
		{
			if ( Input.GetTouch(i).phase == TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					if (hit.collider.gameObject.name.Equals(TargetObjName))
					{
						OpenWeb();
					}
					
					
				}
				
			}
	
		}

	}
	
	void OpenWeb()
	{
		// Hits outside level 2 are ignored.
		if(Application.loadedLevel!=2)
		{
			return;
		}else{
			
			if(!string.IsNullOrEmpty(KeyName))
			{
				if(!string.IsNullOrEmpty(MyMetadataFromCloud.requestResult))
				{
					string ShopResultStr = MyMetadataFromCloud.requestResult;
					JsonData ShopResultJson = JsonMapper.ToObject(ShopResultStr);
					
					if(ShopResultJson.ContainsKey(KeyName))
					{
						string targetURL= (string)ShopResultJson[KeyName];
					if (!string.IsNullOrEmpty(targetURL))
						{
							BackComtroller.BackTo = BackToEnum.MoYan;
							OpenWebAlone.URL_Static = targetURL;
							Application.LoadLevel(3);
							Resources.UnloadUnusedAssets();
						}
					}
				}
			}
		}
	}
}
