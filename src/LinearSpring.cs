/*
 * Holds a path of waypoint transforms with a duration, a curve flag and a camera trick type. It
 * gives their world positions as arrays and maps the trick type to its name.
 */
using UnityEngine;

public class LinearSpring : MonoBehaviour
{
	public Transform[] wayPoints;
	public float duration;
	public bool useCurve = false;

	public CameraTrickMethord cameraTrickType;
	public Vector3[] GetWayPoints() {
		Vector3[] wayPositions  = new Vector3[wayPoints.Length];
		int i=0;
		foreach(Transform wayPoint in wayPoints) {
			wayPositions[i] = wayPoint.position;
			i++;
		}
		return wayPositions;
	}
	
	/// <summary>
	/// Returns the positions from startIndex to the end. For example, 5 points and startIndex 2
	/// give the last 3.
	/// </summary>
	public Vector3[] GetWayPoints(int startIndex) {
		Vector3[] wayPositions  = new Vector3[wayPoints.Length];
		int i=0;
		foreach(Transform wayPoint in wayPoints) {
			wayPositions[i] = wayPoint.position;
			i++;
		}
		
		Vector3[] waiPos = new Vector3[wayPoints.Length - startIndex];
		for(i=0; i<waiPos.Length; i++) {
			waiPos[i] = wayPositions[i+startIndex];
		}
		
		return waiPos;
	}
	
	/// <summary>
	/// Indexes CameraTrick.trickName by the enum's integer value and returns an empty string past
	/// its end.
	/// </summary>
	public string GetCameraTrickName() {
		int index = (int)cameraTrickType;
		if(index < CameraTrick.trickName.Length)
			return CameraTrick.trickName[index];
		
		return string.Empty;
	}
}
