/*
 * Holds one swipe touch: whether it is active, where it started, where it is now and its last
 * movement.
 */
using UnityEngine;

public class SwipeTouchInfo
{
	public bool isActivated;

	public Vector2 posActivateStart;

	public Vector2 posCurrent;

	public Vector2 posDelta;

	public SwipeTouchInfo()
	{
		this.posActivateStart = Vector2.zero;
		this.posCurrent = Vector2.zero;
		this.posDelta = Vector2.zero;
	}
}
