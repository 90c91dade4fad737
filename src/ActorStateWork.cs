/*
 * Work state: while it lasts the actor's model moves with the work animation group; on leaving,
 * the group that fits the actor's equipment comes back.
 */
using UnityEngine;

public class ActorStateWork : ActorState
{
	public ActorStateWork(string routineName) : base(routineName)
	{
	}

	public override void onEnter(ActorStateMgr mgr)
	{
		base.onEnter(mgr);
		mgr.getActor().getModel().setCurrentAnimMoveGroup(GameModel.ANIM_GROUP_MOVE_WORK);
	}

	public override void onLeave(ActorStateMgr mgr)
	{
		mgr.getActor().updateAnimMoveGroup();
	}
}
