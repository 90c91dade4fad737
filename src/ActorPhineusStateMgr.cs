/*
 * Melee-and-ranged enemy that switches to GUARD on reaching the Patrol5 point.
 */
using UnityEngine;

public class ActorPhineusStateMgr : ActorMeleeAndRangedEnemyStateMgr {
    public override void onReachedPatrol(Transform t) {
		if (t.gameObject.name == "Patrol5") {
			readyState(ActorState.StateId.GUARD);
		}
	}
}
