/*
 * Plain data holder carrying an object's name, tag, current and starting pose, and current
 * waypoint.
 */
using UnityEngine;

public class AIEventArgs
{
	public string name;
	public Vector3 position;
	public Quaternion rotation;
	public string currentWaypointName;
	public int currentWaypointIndex;
	public string tag;
	public Vector3 firstPosition;
	public Quaternion firstRotation;
}
