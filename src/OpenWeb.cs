using UnityEngine;

public class OpenWeb {

	public void OpenURL(string url, bool isStraight)
	{
		Application.OpenURL(url);
	}
}
