using UnityEngine;
using Vuforia;

public class CloudRecoTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	public static bool IsMatch;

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
		IsMatch = newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED;
		if (!IsMatch)
		{
			DownloadController._bIsInstantiate = false;
		}
	}
}
