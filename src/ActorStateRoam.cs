/*
 * Roam and patrol state: when the actor runs into something on its way, it gives up the current
 * target position and stops where it is, so the roam routine waits and picks a new spot (and the
 * patrol routine goes on to its next point) instead of pushing against the obstacle.
 */
using UnityEngine;

public class ActorStateRoam : ActorState
{
	public ActorStateRoam(string routineName) : base(routineName)
	{
	}

	public override void onMovementCollide(ControllerColliderHit hit)
	{
		if (stateMgr == null) {
			return;
		}
		stateMgr.getActorController().seekPos = stateMgr.getActor().myTransform.position;
	}
}
