/*
 * In level 2 only, puts this object under the scene object named CloudRecoTarget at start, so it
 * follows that target.
 */
using UnityEngine;
using Vuforia;

public class SetParentObj : MonoBehaviour {
	GameObject mParent; 


	// Use this for initialization
	void Start () {
		if(Application.loadedLevel==2)
		{
			mParent = GameObject.Find ("CloudRecoTarget");
			gameObject.transform.parent = mParent.transform;
		}
		
	}
}
