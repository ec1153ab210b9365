using UnityEngine;
using Vuforia;

public class CloudRecoTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	public static bool IsMacth;

	private TrackableBehaviour mTrackableBehaviour;

	void Start ()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		IsMacth = newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED;
		if (!IsMacth)
		{
			DownloadController._bIsInstantiate = false;
		}
	}
}
