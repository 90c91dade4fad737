/*
 * A patrol route (set on SpawnInitPatrol): the actor walks from point to point, waits delayAtPoints
 * seconds at each and delayAtEnd seconds at either end, then walks the route back. speedFactor
 * scales its walking speed when above 0. The first position asked for is the closest route point.
 */
using UnityEngine;

[System.Serializable]
public class ActorStateDataPatrol : ActorStateData
{
	public Transform[] tRoutePoints;
	public float speedFactor;
	public float delayAtPoints;
	public float delayAtEnd;

	protected int currentIndex = -1;
	protected int direction = 1;

	public int getClosestPatrolIndex(Vector3 pos)
	{
		int closest = 0;
		float closestDist = float.MaxValue;
		for (int i = 0; i < tRoutePoints.Length; i++) {
			float dist = Vector3.Distance(pos, tRoutePoints[i].position);
			if (dist < closestDist) {
				closestDist = dist;
				closest = i;
			}
		}
		return closest;
	}

	// isAtEnd: the actor stands at an end of the route (the point reached last), so it waits longer
	public Vector3 getNextPatrolPosition(Vector3 currentPos, out bool isAtEnd)
	{
		isAtEnd = false;
		if (currentIndex < 0) {
			currentIndex = getClosestPatrolIndex(currentPos);
			return tRoutePoints[currentIndex].position;
		}

		if (tRoutePoints.Length > 1) {
			if (currentIndex == 0 || currentIndex == tRoutePoints.Length - 1) {
				isAtEnd = true;
				direction = (currentIndex == 0) ? 1 : -1;
			}
			currentIndex += direction;
		}
		return tRoutePoints[currentIndex].position;
	}
}
