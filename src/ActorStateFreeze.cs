/*
 * Freeze state (ice and stasis effects): the actor can neither move nor attack for the length given
 * in the state data (fData); the freeze routine stops its animation. When the state is left early
 * (hit, new target), a living actor's animation runs again.
 */
using UnityEngine;

public class ActorStateFreeze : ActorState
{
	public ActorStateFreeze(string routineName) : base(routineName)
	{
	}

	public override void onEnter(ActorStateMgr mgr)
	{
		base.onEnter(mgr);
		GameActor actor = mgr.getActor();
		float duration = ((ActorStateDataSimple)stateData).fData;
		actor.moveStateBase = Actor.MoveState.IDLE;
		actor.timerMove.setMinDelayFromNow(duration);
		actor.timerAttack.setMinDelayFromNow(duration);
	}

	public override void onLeave(ActorStateMgr mgr)
	{
		GameActor actor = mgr.getActor();
		if (!actor.isDead()) {
			actor.getModel().getModelAnimation().enabled = true;
		}
	}
}
