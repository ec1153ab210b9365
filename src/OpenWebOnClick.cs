/*
 * On click, reads the URL under KeyName in the last shop reply and, if non-empty, hands it to
 * OpenWebAlone and loads build index 3. Any missing or empty piece makes the click do nothing.
 */
using UnityEngine;
using LitJson;

public class OpenWebOnClick : MonoBehaviour {



	public string KeyName;
	void OnClick()
	{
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
						OpenWebAlone.URL_Static = targetURL;
						Application.LoadLevel(3);
						Resources.UnloadUnusedAssets();
					}
				}
			}
		}
	}
}
