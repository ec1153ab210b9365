using UnityEngine;

public class Escape : MonoBehaviour {



	// Update is called once per frame
	void Update () {

		// On Android the back key is read as Escape.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	
	}
}
