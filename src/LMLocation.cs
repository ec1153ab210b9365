/*
 * Starts a location plugin under this object's name and forwards each received info string to any
 * ReceLoc subscribers.
 */
using UnityEngine;

public class LMLocation : MonoBehaviour
{
	public delegate void OnReceiveLocation (LMLocation loc, string info);
	public event OnReceiveLocation ReceLoc;

	public void StartLoc(){
		LocationPlugin.Start(this.gameObject.name);
	}

	void OnReceiveBaidu(string info)
	{
		Debug.Log("Receive GPS info:"+info);
		if(ReceLoc != null){
			ReceLoc(this,info);
		}
	}
}
