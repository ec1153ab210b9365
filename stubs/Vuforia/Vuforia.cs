// Stand-in for the Vuforia SDK: the camera tracking device and the cloud recognition service, with
// only the members that the scripts call. The host plays the tracker (TrackableBehaviour.OnTrackerUpdate)
// and the cloud service (CloudRecoBehaviour.DeliverSearchResult).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// Each of these is an empty MonoBehaviour here, with none of the work the Vuforia behaviours
	/// of these names do.
	/// </summary>
	public class KeepAliveAbstractBehaviour : MonoBehaviour { }
	public class MarkerAbstractBehaviour : MonoBehaviour { }
	public class MultiTargetAbstractBehaviour : MonoBehaviour { }
	public class ObjectTargetAbstractBehaviour : MonoBehaviour { }
	public class PropAbstractBehaviour : MonoBehaviour { }
	public class ReconstructionAbstractBehaviour : MonoBehaviour { }
	public class ReconstructionFromTargetAbstractBehaviour : MonoBehaviour { }
	public class SmartTerrainTrackerAbstractBehaviour : MonoBehaviour { }
	public class SurfaceAbstractBehaviour : MonoBehaviour { }
	public class TextRecoAbstractBehaviour : MonoBehaviour { }
	public class TurnOffAbstractBehaviour : MonoBehaviour { }
	public class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
	public class VideoBackgroundAbstractBehaviour : MonoBehaviour { }
	public class VideoTextureRendererAbstractBehaviour : MonoBehaviour { }
	public class VirtualButtonAbstractBehaviour : MonoBehaviour { }
	public class WebCamAbstractBehaviour : MonoBehaviour { }
	public class WordAbstractBehaviour : MonoBehaviour { }
	public class WireframeBehaviour : MonoBehaviour { }

	public class MaskOutAbstractBehaviour : MonoBehaviour
	{
		public Material maskMaterial;
	}

	public interface IUnityPlayer { }
	public class NullUnityPlayer : IUnityPlayer { }
	public class AndroidUnityPlayer : IUnityPlayer { }
	public class IOSUnityPlayer : IUnityPlayer { }
	public class PlayModeUnityPlayer : IUnityPlayer { }

	public class QCARAbstractBehaviour : MonoBehaviour
	{
		public IUnityPlayer UnityPlayer { get; private set; }

		public void SetUnityPlayerImplementation (IUnityPlayer implementation) => UnityPlayer = implementation;
	}

	public static class QCARRuntimeUtilities
	{
		public static bool IsQCAREnabled () => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

		/// <summary>
		/// Always false here, while Vuforia's reports true when running in the editor's play mode.
		/// </summary>
		public static bool IsPlayMode () => false;
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class FactorySetter : Attribute { }

	public interface IBehaviourComponentFactory { }

	public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory { }

	public static class BehaviourComponentFactory
	{
		public static IBehaviourComponentFactory Instance { get; set; }
	}

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged (TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		public string TrackableName;
		public Status CurrentStatus { get; private set; }

		public void RegisterTrackableEventHandler (ITrackableEventHandler handler) => handlers.Add(handler);

		// The tracker's side: the camera sees or loses the target.
		public void OnTrackerUpdate (Status newStatus)
		{
			Status previous = CurrentStatus;
			CurrentStatus = newStatus;
			foreach (ITrackableEventHandler handler in handlers.ToArray())
				handler.OnTrackableStateChanged(previous, newStatus);
		}
	}

	public abstract class TargetFinder
	{
		public enum InitState { INIT_DEFAULT, INIT_RUNNING, INIT_SUCCESS, INIT_ERROR_NO_NETWORK_CONNECTION, INIT_ERROR_SERVICE_NOT_AVAILABLE }

		public enum UpdateState { UPDATE_OK, UPDATE_ERROR_NO_NETWORK_CONNECTION, UPDATE_ERROR_SERVICE_NOT_AVAILABLE }

		public struct TargetSearchResult
		{
			public string TargetName;
			public string MetaData;
		}
	}

	public interface ICloudRecoEventHandler
	{
		void OnInitialized ();
		void OnInitError (TargetFinder.InitState initError);
		void OnUpdateError (TargetFinder.UpdateState updateError);
		void OnStateChanged (bool scanning);
		void OnNewSearchResult (TargetFinder.TargetSearchResult targetSearchResult);
	}

	public class CloudRecoBehaviour : MonoBehaviour
	{
		readonly List<ICloudRecoEventHandler> handlers = new List<ICloudRecoEventHandler>();
		bool scanning = true;

		public void RegisterEventHandler (ICloudRecoEventHandler handler)
		{
			handlers.Add(handler);
			handler.OnInitialized();
		}

		public bool CloudRecoEnabled
		{
			get => scanning;
			set
			{
				scanning = value;
				foreach (ICloudRecoEventHandler handler in handlers.ToArray())
					handler.OnStateChanged(value);
			}
		}

		// The cloud service's side: a recognised target, while scanning.
		public void DeliverSearchResult (TargetFinder.TargetSearchResult result)
		{
			if (scanning)
				foreach (ICloudRecoEventHandler handler in handlers.ToArray())
					handler.OnNewSearchResult(result);
		}
	}

	public class CameraDevice
	{
		public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

		public static CameraDevice Instance { get; } = new CameraDevice();
		public FocusMode Mode { get; private set; }

		/// <summary>
		/// Always takes the mode and reports success, unlike Vuforia, where a mode the device
		/// cannot use is refused and returns false.
		/// </summary>
		public bool SetFocusMode (FocusMode mode)
		{
			Mode = mode;
			return true;
		}
	}

	public class VideoPlaybackBehaviour : MonoBehaviour
	{
		public VideoPlayerHelper VideoPlayer { get; } = new VideoPlayerHelper();
	}

	// The device's video player: it says in the log what it loads and plays.
	public class VideoPlayerHelper
	{
		public enum MediaType { ON_TEXTURE, FULLSCREEN, ON_TEXTURE_FULLSCREEN }

		public bool Load (string filename, MediaType requestedType, bool playOnTextureImmediately, float seekPosition)
		{
			Debug.Log("VideoPlayer.Load " + filename + " " + requestedType);
			return !string.IsNullOrEmpty(filename);
		}

		public bool Unload () => true;

		public bool Play (bool fullScreen, float seekPosition)
		{
			Debug.Log("VideoPlayer.Play " + seekPosition);
			return true;
		}

		public float GetCurrentPosition () => 0;
	}
}
