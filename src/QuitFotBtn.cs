/*
 * Button handlers: one quits the application, the other hides this object.
 */
using UnityEngine;

public class QuitFotBtn : MonoBehaviour {

	public void Quit()
	{
		Application.Quit();
	}

	public void CloseThisWindow()
	{
		gameObject.SetActive(false);
	
	}

}
