using UnityEngine;

/// <summary>
/// Carries an AI car's current pose and waypoint plus its starting pose.
/// </summary>
public class AIEventArgs
{
	public string name;
	public UnityEngine.Vector3 position;
	public UnityEngine.Quaternion rotation;
	public string currentWaypointName;
	public int currentWaypointIndex;
	public string tag;
	public UnityEngine.Vector3 firstPosition;
	public UnityEngine.Quaternion firstRotation;
}
