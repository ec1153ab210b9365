/*
 * Plays a movie URL full screen on black with playback controls hidden.
 */
using UnityEngine;

public class PlayVideoFullScr {

	public void PlayVideoFullScrHidden(string movieURL)
	{
	
		Debug.Log ("执行播放了");
		
		Handheld.PlayFullScreenMovie (movieURL, Color.black, FullScreenMovieControlMode.Hidden);
		
	}

}
