/*
 * Detaches this object from its parent at start so it stays in world space.
 */
using UnityEngine;

public class SetParentForWP : MonoBehaviour
{
	

	void Start () 
	{
		gameObject.transform.parent =null;	
	}
}
