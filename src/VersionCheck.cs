/*
 * Sends one GET request to a version endpoint when the object starts and waits for it in a
 * coroutine.
 */
using UnityEngine;
using LitJson;
using System.Collections;

public class VersionCheck : MonoBehaviour
{	
	void Start()
	{
		StartCoroutine(CheckNetAndVersion());
	}
	void Update()
	{
	
	}
	
	IEnumerator CheckNetAndVersion()
	{
		WWW www = new WWW ("http://203.0.113.10/xwtest/getversion.php");
		
		yield return www;
		if (www.isDone)
		{

			
		}

		
	}
	
}
