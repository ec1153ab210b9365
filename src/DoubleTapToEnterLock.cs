/*
 * Detects a double tap on this object and then calls MainUIConTroller.EnterLockOrUnLock. Only the
 * first touch is read. On Began it raycasts from the main camera and records whether the hit
 * object's name matches this object's. A move of more than 40 pixels disqualifies the touch, and
 * on Ended it counts as a tap if it lasted under 0.6 s and hit the object. The first tap arms
 * mTapped, and a second tap within the window makes the call.
 */
using UnityEngine;

public class DoubleTapToEnterLock : MonoBehaviour {
	private Camera MainCamera = null;

	private Vector2 mTouchStartPos;
	private bool mTouchMoved;
	private float mTimeElapsed;
	private bool mTapped;
	private float mTimeElapsedSinceTap;//从上一次点击屏幕开始的时间间隔，如果超过一定时间，则设置为没有点击过
	private bool mTouchedTarget;

	void Start(){
		MainCamera = GameObject.FindGameObjectWithTag( "MainCamera").camera;

		mTouchMoved = false;
		mTimeElapsed = 0.0f;
		mTapped = false;
		mTimeElapsedSinceTap = 0.0f;
		mTouchedTarget = false;
	}

	void Update(){	

		if (Input.touchCount > 0) {

			Touch touch = Input.touches[0];

			if (touch.phase == TouchPhase.Began) {
				mTouchStartPos = touch.position;
				
				mTouchMoved = false;
				mTimeElapsed = 0.0f;
				mTouchedTarget = false;
				
				Ray r = MainCamera.ScreenPointToRay (Input.GetTouch (0).position);
				RaycastHit hit;
				if (Physics.Raycast (r, out hit)) {
					GameObject objectHitByRay = hit.collider.gameObject;
					if (objectHitByRay.name == gameObject.name) {
						mTouchedTarget = true;
					}
				}
			} else {
				mTimeElapsed += Time.deltaTime;
			}

			if (touch.phase == TouchPhase.Moved) {
				if (Vector2.Distance (mTouchStartPos, touch.position) > 40.0f) {
					mTouchMoved = true; // the touch has moved a bit, don't consider a tap
				}
			} else if (touch.phase == TouchPhase.Ended) {
				// We check that the touch was not moved and was short enough.
				if (!mTouchMoved && mTimeElapsed < 0.6f && mTouchedTarget) {
					if (mTapped) {
						mTapped = false;
						mTouchedTarget = false;
						
						//调用 MainUIConTroller 里的解锁方法 或 上锁方法
						MainUIConTroller.EnterLockOrUnLock ();
						
					} else {
						// tap registered, somewhere on the object
						mTapped = true;
						mTimeElapsedSinceTap = 0.0f;
					}
				}
			}
		}
		
		if (mTapped) {
			
			// The timer starts in the same frame as the first tap, so the second tap must end
			// under 0.5 s later; otherwise both the arm and the target flag are dropped.
			if (mTimeElapsedSinceTap >= 0.5f) {
				mTapped = false;
				mTouchedTarget = false;
			} else {
				mTimeElapsedSinceTap += Time.deltaTime;
			}
		}
	}
		
}
