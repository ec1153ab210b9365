/*
 * Outside scene 2, plays ObjWithAni's animation and disables its DragRotate. In scene 2,
 * XiangXiBtn passes the lock metadata on and opens loading scene 1, which then loads scene 5
 * through LoadingAsy.LevelIndex.
 */
using UnityEngine;

public class EnterLockOrPlayAniAndShowSpr : MonoBehaviour {

	public GameObject ObjWithAni; //包含有动画组件的物体，播放并重置其动画

	private Transform defaultTsf; //缓存动画默认的位置

	void Start () {
		if(Application.loadedLevel != 2){
			defaultTsf = ObjWithAni.transform;
			ObjWithAni.animation.Play();
			if(ObjWithAni.GetComponent<DragRotate>()){
				ObjWithAni.GetComponent<DragRotate>().enabled = false;
			}
		}
	}
	public void XiangXiBtn(){

		if(Application.loadedLevel == 2){
			LoadingAsy.LevelIndex = 5;
			LockController.LockMetadataStr = MyMetadataFromCloud.MetadataStr;
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(1);
		}

	}

}
