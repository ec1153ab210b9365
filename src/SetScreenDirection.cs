/*
 * Sets orientation once at start: landscape-left when IsScreenHorizontal is true, portrait
 * otherwise. It assigns only when the current orientation differs.
 */
using UnityEngine;

public class SetScreenDirection : MonoBehaviour {

	public bool IsScreenHorizontal = true;
	// Use this for initialization
	void Start () {
		if(IsScreenHorizontal)
		{
			if(Screen.orientation!=ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}else{
			if(Screen.orientation!=ScreenOrientation.Portrait)
			{
				Screen.orientation = ScreenOrientation.Portrait;
			}
		}

	}
}
