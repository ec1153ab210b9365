/*
 * Two-step gesture on the welcome screen. A touch beginning on MoYanBtn1 swaps the background and
 * shows the guide; a touch ending on MoYanBtn2 after that sets LoadingAsy.LevelIndex to 2 and
 * loads level 1. Any other touch end restores the welcome layout.
 */
using UnityEngine;

public class SwipeToEnterMoYan : MonoBehaviour {

	public GameObject WelUI;
	public GameObject MoYanBtn1;
	public GameObject MoYanBtn2;
	public GameObject GuidSpr;
	public GameObject ShouCangBtn;
	public GameObject AboutBtn;
	public UISprite WelBgSpr;


	/// <summary>
	/// Set on a begin over MoYanBtn1 and cleared on every touch end, so MoYanBtn2 counts only after
	/// that first press.
	/// </summary>
	private bool TouchedBtn1 = false;



	public Camera Cam;



	// Update is called once per frame
	void Update () {

		for(int i =0;i<Input.touchCount;i++)
		{
			Touch touch = Input.GetTouch(i);
			if(touch.phase == TouchPhase.Began)
			{
				RaycastHit hit;

				Ray ray = Cam.ScreenPointToRay(touch.position);
				if (Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject.name.Equals("MoYanBtn1"))
					{
						WelBgSpr.spriteName = "Wel_Bg2";
						TouchedBtn1 = true;
						GuidSpr.SetActive(true);
						ShouCangBtn.SetActive(false);
						AboutBtn.SetActive(false);
						MoYanBtn1.SetActive(false);
					}
				}
			
			}else if(touch.phase == TouchPhase.Ended)
			{
				RaycastHit hit;
				Ray ray = Cam.ScreenPointToRay(touch.position);
				// Needs both a hit on MoYanBtn2 and the earlier press; otherwise the layout
				// resets.
				if (Physics.Raycast(ray, out hit) && hit.collider.gameObject.name.Equals("MoYanBtn2")&&TouchedBtn1)
				{
					TouchedBtn1 = false;
					LoadingAsy.LevelIndex = 2;
					Application.LoadLevel(1);
				}else{
					WelBgSpr.spriteName = "Wel_Bg1";
					MoYanBtn1.SetActive(true);
					ShouCangBtn.SetActive(true);
					AboutBtn.SetActive(true);
					GuidSpr.SetActive(false);
					TouchedBtn1 = false;
				}
			}

		}
	}

	/// <summary>
	/// Restores the welcome background and buttons whenever the object is enabled.
	/// </summary>
	void OnEnable()
	{
		WelBgSpr.spriteName = "Wel_Bg1";
		MoYanBtn1.SetActive(true);
		ShouCangBtn.SetActive(true);
		AboutBtn.SetActive(true);
	}
}
