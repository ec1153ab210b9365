/*
 * Unity components for a Vuforia AR app. Most of them are empty subclasses of Vuforia abstract
 * behaviours. At startup, QCARBehaviour picks a platform player and adds
 * ComponentFactoryStarterBehaviour, which uses reflection to run its [FactorySetter] methods and
 * install the behaviour component factory. Other components hide meshes or swap materials when
 * QCAR is enabled, and show or hide tracked content when tracking state changes. The navigation
 * helpers pass their target through static fields on LoadingAsy, LoadingHorizontal,
 * HttpRequestWithMult and BackComtroller, then load a scene by build index, so those statics must
 * be set before the load call.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using System.Reflection;
using Vuforia;
using UnityEngine;
namespace Vuforia
{
	public class ComponentFactoryStarterBehaviour : MonoBehaviour
	{
		private void Awake()
		{
			// DeclaredOnly skips inherited methods, so a [FactorySetter] method must be declared
			// on this class itself to be found.
			List<MethodInfo> list = GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList();
			list.AddRange(GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
			foreach (MethodInfo item in list)
			{
				foreach (Attribute customAttribute in item.GetCustomAttributes(true))
				{
					if (!(customAttribute is FactorySetter))
					{
						continue;
					}
					// Binding needs a parameterless void instance method, and the method runs once
					// for each FactorySetter attribute it carries.
					Action action = Delegate.CreateDelegate(typeof(Action), this, item) as Action;
					if (action != null)
					{
						action();
					}
				}
			}
		}

		[FactorySetter]
		private void SetBehaviourComponentFactory()
		{
			Debug.Log("Setting BehaviourComponentFactory");
			BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
		}
	}
}
namespace Vuforia
{
	/// <summary>
	/// RequireComponent makes Unity add a QCARBehaviour whenever this component is added to an
	/// object that lacks one.
	/// </summary>
	[RequireComponent(typeof(QCARBehaviour))]
	public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class MarkerBehaviour : MarkerAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class MaskOutBehaviour : MaskOutAbstractBehaviour
	{
		/// <summary>
		/// When QCAR is enabled, every material slot becomes maskMaterial and the slot count stays
		/// the same; for example, a renderer with 3 materials gets an array holding the mask 3
		/// times. A single slot is set through sharedMaterial directly.
		/// </summary>
		private void Start()
		{
			if (QCARRuntimeUtilities.IsQCAREnabled())
			{
				Renderer renderer = GetComponent<Renderer>();
				int materialCount = renderer.materials.Length;
				if (materialCount == 1)
				{
					renderer.sharedMaterial = maskMaterial;
					return;
				}
				Material[] materials = new Material[materialCount];
				for (int i = 0; i < materialCount; i++)
				{
					materials[i] = maskMaterial;
				}
				renderer.sharedMaterials = materials;
			}
		}
	}
}
namespace Vuforia
{
	public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class ObjectTargetBehaviour : ObjectTargetAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class PropBehaviour : PropAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class QCARBehaviour : QCARAbstractBehaviour
	{
		protected void Awake()
		{
			// NullUnityPlayer stays in place on platforms other than Android and iPhone when not
			// in play mode.
			IUnityPlayer unityPlayerImpl = new NullUnityPlayer();
			if (Application.platform == RuntimePlatform.Android)
			{
				unityPlayerImpl = new AndroidUnityPlayer();
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				unityPlayerImpl = new IOSUnityPlayer();
			}
			else if (QCARRuntimeUtilities.IsPlayMode())
			{
				unityPlayerImpl = new PlayModeUnityPlayer();
			}
			// The player is set before the factory starter is added, and Unity runs the new
			// component's Awake inside AddComponent, so the factory is installed during this
			// Awake.
			SetUnityPlayerImplementation(unityPlayerImpl);
			gameObject.AddComponent<ComponentFactoryStarterBehaviour>();
		}
	}
}
namespace Vuforia
{
	public class ReconstructionBehaviour : ReconstructionAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class ReconstructionFromTargetBehaviour : ReconstructionFromTargetAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class SmartTerrainTrackerBehaviour : SmartTerrainTrackerAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class SurfaceBehaviour : SurfaceAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class TextRecoBehaviour : TextRecoAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class TurnOffBehaviour : TurnOffAbstractBehaviour
	{
		private void Awake()
		{
			// Removing the mesh renderer and filter leaves the object invisible while QCAR runs;
			// Destroy takes effect at the end of the frame.
			if (QCARRuntimeUtilities.IsQCAREnabled())
			{
				UnityEngine.Object.Destroy(GetComponent<MeshRenderer>());
				UnityEngine.Object.Destroy(GetComponent<MeshFilter>());
			}
		}
	}
}
namespace Vuforia
{
	public class TurnOffWordBehaviour : MonoBehaviour
	{
		private void Awake()
		{
			// The child named "Text" is removed only if it exists, since FindChild returns null
			// when there is none.
			if (QCARRuntimeUtilities.IsQCAREnabled())
			{
				UnityEngine.Object.Destroy(GetComponent<MeshRenderer>());
				Transform text = transform.FindChild("Text");
				if (text != null)
				{
					UnityEngine.Object.Destroy(text.gameObject);
				}
			}
		}
	}
}
namespace Vuforia
{
	public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	[RequireComponent(typeof(Camera))]
	public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class VideoTextureRenderer : VideoTextureRendererAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	public class WebCamBehaviour : WebCamAbstractBehaviour
	{
	}
}
namespace Vuforia
{
	/// <summary>
	/// Start registers this handler with the TrackableBehaviour on the same object. Status changes
	/// then show or hide every renderer, collider and WireframeBehaviour on the object and its
	/// children.
	/// </summary>
	public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
	{
		private TrackableBehaviour mTrackableBehaviour;


		private void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}

		public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
		{
			// Only DETECTED and TRACKED count as found; every other status hides the content.
			if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED)
			{
				OnTrackingFound();
			}
			else
			{
				OnTrackingLost();
			}
		}

		private void OnTrackingFound()
		{
			// Passing true includes components on inactive children, so content under a disabled
			// child is toggled as well.
			Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
			Collider[] colliders = GetComponentsInChildren<Collider>(true);
			WireframeBehaviour[] wireframeBehaviours = GetComponentsInChildren<WireframeBehaviour>(true);
			foreach (Renderer renderer in renderers)
			{
				renderer.enabled = true;
			}
			foreach (Collider collider in colliders)
			{
				collider.enabled = true;
			}
			foreach (WireframeBehaviour wireframeBehaviour in wireframeBehaviours)
			{
				wireframeBehaviour.enabled = true;
			}
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		}

		private void OnTrackingLost()
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
			Collider[] colliders = GetComponentsInChildren<Collider>(true);
			WireframeBehaviour[] wireframeBehaviours = GetComponentsInChildren<WireframeBehaviour>(true);
			foreach (Renderer renderer in renderers)
			{
				renderer.enabled = false;
			}
			foreach (Collider collider in colliders)
			{
				collider.enabled = false;
			}
			foreach (WireframeBehaviour wireframeBehaviour in wireframeBehaviours)
			{
				wireframeBehaviour.enabled = false;
			}
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
		}
	}
}
namespace Vuforia
{
	public class WordBehaviour : WordAbstractBehaviour
	{
	}
}
/// <summary>
/// ShowADImage sends this object's name, the size, the duration and the URL to ADImagePlugin.Init.
/// The two private callbacks forward to the events, and IsAdShowing is cleared only when a click
/// handler is subscribed.
/// </summary>
public class ADImage : MonoBehaviour
{
	public delegate void OnClickDelegate(ADImage adImage);

	public delegate void OnCompleteDelegate(ADImage adImage);

	public static bool IsAdShowing;


	public event OnClickDelegate OnClick;
	public event OnCompleteDelegate OnComplete;

	public void ShowADImage(int width, int height, int second, string url)
	{
		ADImagePlugin.Init(gameObject.name, width, height, second, url);
	}

	private void OnClickADImage()
	{
		Debug.Log("OnClickADImage callback!!!!!!!!");
		if (OnClick != null)
		{
			IsAdShowing = false;
			OnClick(this);
		}
	}

	private void OnCompleteShow()
	{
		Debug.Log("OnCompleteShow callback!!!!!!!!");
		if (OnComplete != null)
		{
			OnComplete(this);
		}
	}
}
/// <summary>
/// Each of the three methods loads build index 0.
/// </summary>
public class Back : MonoBehaviour
{
	public void BackToWel()
	{
		Application.LoadLevel(0);
	}

	public void BackToMoYan()
	{
		Application.LoadLevel(0);
	}

	public void BackTo()
	{
		Application.LoadLevel(0);
	}
}
public class BackComtroller : MonoBehaviour
{
	public BackToEnum mBackTo;

	/// <summary>
	/// Start copies the inspector value here, so the instance that started last decides where
	/// BackBtn goes.
	/// </summary>
	public static BackToEnum BackTo;

	/// <summary>
	/// Holds the scene name and URL that the DownloadedScene case uses to reload a downloaded
	/// scene.
	/// </summary>
	public static DownloadSceneInfo mDownloadSceneInfo = new DownloadSceneInfo();

	public static bool IsLock;

	private void Start()
	{
		BackTo = mBackTo;
	}

	/// <summary>
	/// If IsLock is set, the lock is cleared once and the target is forced to MoYan. For Wel and
	/// MoYan, the download fields are cleared so the loader uses LevelIndex; for example, portrait
	/// with MoYan sets LoadingAsy.LevelIndex to 2 and loads scene 1, while landscape loads scene 4.
	/// DownloadedScene does nothing when the stored URL is empty, and Outside never loads a scene.
	/// </summary>
	public void BackBtn()
	{
		if (IsLock)
		{
			IsLock = false;
			Resources.UnloadUnusedAssets();
			GC.Collect();
			BackTo = BackToEnum.MoYan;
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
		switch (BackTo)
		{
		case BackToEnum.Wel:
			if (Screen.orientation == ScreenOrientation.Portrait)
			{
				LoadingAsy.DownLoadURL = null;
				LoadingAsy.LoadSceneName = null;
				LoadingAsy.LevelIndex = 0;
				Application.LoadLevel(1);
			}
			else
			{
				LoadingHorizontal.DownLoadURL = null;
				LoadingHorizontal.LevelName = null;
				LoadingHorizontal.LevelIndex = 0;
				Application.LoadLevel(4);
			}
			break;
		case BackToEnum.MoYan:
			if (Screen.orientation == ScreenOrientation.Portrait)
			{
				LoadingAsy.DownLoadURL = null;
				LoadingAsy.LoadSceneName = null;
				LoadingAsy.LevelIndex = 2;
				Application.LoadLevel(1);
			}
			else
			{
				LoadingHorizontal.DownLoadURL = null;
				LoadingHorizontal.LevelName = null;
				LoadingHorizontal.LevelIndex = 2;
				Application.LoadLevel(4);
			}
			break;
		case BackToEnum.DownloadedScene:
			if (!string.IsNullOrEmpty(mDownloadSceneInfo.downloadSceneURL))
			{
				if (Screen.orientation == ScreenOrientation.Portrait)
				{
					LoadingAsy.DownLoadURL = mDownloadSceneInfo.downloadSceneURL;
					LoadingAsy.LoadSceneName = mDownloadSceneInfo.downloadSceneName;
					Application.LoadLevel(1);
				}
				else
				{
					LoadingHorizontal.DownLoadURL = mDownloadSceneInfo.downloadSceneURL;
					LoadingHorizontal.LevelName = mDownloadSceneInfo.downloadSceneName;
					Application.LoadLevel(4);
				}
			}
			break;
		case BackToEnum.Outside:
			break;
		}
	}
}
public class DownloadSceneInfo
{
	public string downloadSceneName;

	public string downloadSceneURL;
}
/// <summary>
/// Sets the loader's target index to 2, then loads scene 1.
/// </summary>
public class BackToMoYan : MonoBehaviour
{
	public void BackToMoYanFuc()
	{
		LoadingAsy.LevelIndex = 2;
		Application.LoadLevel(1);
	}
}
public class BackToWel : MonoBehaviour
{
	public void BackToWelScene()
	{
		Application.LoadLevel(0);
	}
}
/// <summary>
/// Button handlers that play video, hand request parameters to HttpRequestWithMult, open a returned
/// shop URL, start a scene download, toggle gyro or swipe control, and return to scenes 0 or 2.
/// </summary>
public class BtnClick : MonoBehaviour
{
	public string VideoURL;

	public string ClassCode;

	public string Type;

	public string DownLoadSceneName;

	private ScreenOrientation defaultOrientation;

	public void PlayVideo()
	{
		// The orientation is saved before landscape is forced, including when VideoURL is empty,
		// so OnApplicationPause can restore it on resume.
		defaultOrientation = Screen.orientation;
		Screen.orientation = ScreenOrientation.Landscape;
		if (!string.IsNullOrEmpty(VideoURL))
		{
			Handheld.PlayFullScreenMovie(VideoURL, Color.black, FullScreenMovieControlMode.Minimal);
		}
	}

	/// <summary>
	/// Runs on resume, after the full-screen movie returns control, and puts back the orientation
	/// saved by PlayVideo.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			Screen.orientation = defaultOrientation;
		}
	}

	/// <summary>
	/// Only copies the values into statics; a request built elsewhere reads them.
	/// </summary>
	public void SendParameterToRequest()
	{
		HttpRequestWithMult.ClassCode = ClassCode;
		HttpRequestWithMult.Type = Type;
	}

	public void OpenWebWithReturnedURL()
	{
		// The WWW instance is read from HttpRequestWithMult once, at the moment of the call.
		StartCoroutine(WaitForTheRequest(HttpRequestWithMult.www));
	}

	private IEnumerator WaitForTheRequest(WWW www)
	{
		// Yielding a WWW suspends the coroutine until the download finishes.
		yield return www;
		if (www.error != null)
		{
			Debug.Log("fail to request..." + www.error);
			MyMetadataFromCloud.ShowMsg = "fail to request...";
		}
		else if (www.isDone)
		{
			string url = HttpRequestWithMult.ModelShopURL;
			// The static URL is cleared before use, so each returned URL opens scene 3 at most
			// once.
			HttpRequestWithMult.ModelShopURL = null;
			if (!string.IsNullOrEmpty(url))
			{
				OpenWebAlone.URL_Static = url;
				HttpRequestWithMult.IsRequestOK = false;
				Application.LoadLevel(3);
				Resources.UnloadUnusedAssets();
			}
		}
	}

	public void DownLoadSceneHorizontal()
	{
		// The scene name sits between the encoded path and the "Android.unity3d" suffix; for
		// example, the name Foo ends the URL in "FooAndroid.unity3d".
		string downLoadURL = "http://assets.example/Scene%2FAndroid%2F" + DownLoadSceneName + "Android.unity3d";
		LoadingHorizontal.DownLoadURL = downLoadURL;
		LoadingHorizontal.LevelName = DownLoadSceneName;
		Application.LoadLevel(4);
	}

	public void SwipeSwitch()
	{
		// Switching to swipe resets the local rotation, while switching to gyro resets the world
		// rotation. Both GyroController and SwipeInvoke must be on this object.
		if (gameObject.GetComponent<GyroController>().enabled)
		{
			gameObject.GetComponent<GyroController>().enabled = false;
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			gameObject.GetComponent<SwipeInvoke>().enabled = true;
		}
		else
		{
			gameObject.GetComponent<SwipeInvoke>().enabled = false;
			gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			gameObject.GetComponent<GyroController>().enabled = true;
		}
	}

	public void BackToWel()
	{
		// Unused assets are unloaded and a collection is forced before loading scene 0;
		// BackToMoYan does the same for scene 2.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		Application.LoadLevel(0);
	}

	public void BackToMoYan()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		Application.LoadLevel(2);
	}
}
public class CameraMode : MonoBehaviour
{
	public static bool m_bIsFocus;

	private void Start()
	{
		m_bIsFocus = false;
		CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
	}

	private void Update()
	{
		// Each new first touch triggers one autofocus; continuous autofocus comes back after it.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
			StartCoroutine(ContinuousFocus());
		}
	}

	/// <summary>
	/// Each touch starts its own coroutine, so several quick touches each restore continuous
	/// autofocus 1.5 seconds after their own touch.
	/// </summary>
	private IEnumerator ContinuousFocus()
	{
		yield return new WaitForSeconds(1.5f);
		CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
	}
}
public class DestoryItselfInLock : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
public class DestroyItself : MonoBehaviour
{
	private void Update()
	{
		// Checked every frame: while there is no cloud match and scene 2 is loaded, the object
		// destroys itself at the end of the frame and unloads unused assets.
		if (!CloudRecoTrackableEventHandler.IsMatch && Application.loadedLevel == 2)
		{
			UnityEngine.Object.Destroy(gameObject);
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}
}
