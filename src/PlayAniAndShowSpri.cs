/*
 * Steps a model through numbered animation clips and shows an intro sprite after each clip stops.
 * Clip and sprite names are NameHeadStr plus a three-digit index; head "Ani" and index 2 give
 * "Ani002". The static bAllowShow gates the sprite. Outside level 2, Start plays at once with
 * dragging off, and the close button plays clip 000, restores the saved transform and re-enables
 * DragRotate.
 */
using UnityEngine;

public class PlayAniAndShowSpri : MonoBehaviour {

	public UISprite IntroduceSpr;
	public string NameHeadStr;
	public int AniCount;
	/// <summary>
	/// Cycles 1..AniCount; it is 0 only after SprCloseBtn.
	/// </summary>
	private int nowAni = 1;
	public GameObject ObjWithAnimation;
	public static bool bAllowShow = false;
	
	Vector3 defaultPosition;
	Quaternion defaultRotation;
	Vector3 defaultScale;
	void Start () 
	{
		defaultPosition = ObjWithAnimation.transform.position;
		defaultRotation = ObjWithAnimation.transform.rotation;
		defaultScale = ObjWithAnimation.transform.localScale;
		if(Application.loadedLevel==2)
		{
			
		}else{
			ObjWithAnimation.animation.Play();
			bAllowShow = true;
			if(ObjWithAnimation.GetComponent<DragRotate>())
			{
				ObjWithAnimation.GetComponent<DragRotate>().enabled = false;
			}
		}
	}

	void Update()
	{
		// Runs only once the clip has stopped, the sprite is hidden and showing is allowed; the
		// sprite then takes the current clip's name.
		if(!ObjWithAnimation.animation.isPlaying&&!IntroduceSpr.gameObject.activeInHierarchy&&bAllowShow)
		{
			IntroduceSpr.gameObject.SetActive(true);
			IntroduceSpr.spriteName = NameHeadStr+nowAni.ToString("000");
		}
	}


	public void PlayNextAni()
	{
		IntroduceSpr.gameObject.SetActive(true);
		// Wraps after the last clip: with AniCount 3 the order is 1, 2, 3, 1.
		if(nowAni<AniCount)
		{
			nowAni ++;
		}else{
			nowAni = 1;
		}
		ObjWithAnimation.animation.CrossFade(NameHeadStr+nowAni.ToString("000"));
	}

	public void IntroduceBtnClick()
	{
		PlayNextAni();
		IntroduceSpr.gameObject.SetActive(false);
	}

	public void SprCloseBtn()
	{
		// Index 0 formats as "000", so the head "Ani" plays "Ani000".
		nowAni = 0;
		ObjWithAnimation.animation.Play(NameHeadStr+nowAni.ToString("000"));

		IntroduceSpr.gameObject.SetActive(false);
		bAllowShow = false;
		ObjWithAnimation.transform.position = defaultPosition;
		ObjWithAnimation.transform.rotation = defaultRotation;
		ObjWithAnimation.transform.localScale = defaultScale;
		if(ObjWithAnimation.GetComponent<DragRotate>())
		{
			ObjWithAnimation.GetComponent<DragRotate>().enabled = true;
		}
	}

	public void XiangXiBtn()
	{
		// In level 2, hands lock-scene data from MyMetadataFromCloud to LoadingAsy and
		// LockController and loads level 1. Elsewhere it resets the model and restarts from clip
		// 1.
		if(Application.loadedLevel==2)
		{
			LoadingAsy.LoadSceneName = MyMetadataFromCloud.mLoadSceneName;
			LoadingAsy.DownLoadURL = MyMetadataFromCloud.mLockDownloadURL;
			LockController.LockMetadataStr = MyMetadataFromCloud.MetadataStr;
			

			Resources.UnloadUnusedAssets();
			Application.LoadLevel(1);
		}else{
			ObjWithAnimation.transform.position = defaultPosition;
			ObjWithAnimation.transform.rotation = defaultRotation;
			ObjWithAnimation.transform.localScale = defaultScale;
			
			nowAni =1;
			ObjWithAnimation.animation.Play(NameHeadStr+nowAni.ToString("000"));
			bAllowShow = true;
			if(ObjWithAnimation.GetComponent<DragRotate>())
			{
				ObjWithAnimation.GetComponent<DragRotate>().enabled = false;
			}
			
		}

	}
}
