/*
 * Gun shooting state of the ranged NPCs (straight, strafing left or right): the NPC holds its gun
 * in the looping shoot pose while the state runs and goes back to gun idle when it ends; the state
 * routine fires the shots.
 */
using UnityEngine;

public class ActorStateShootGun : ActorState
{
	public ActorStateShootGun(string routineName) : base(routineName)
	{
	}

	public override void onEnter(ActorStateMgr mgr)
	{
		base.onEnter(mgr);
		mgr.getActor().asNpc().startShootingGun();
	}

	public override void onLeave(ActorStateMgr mgr)
	{
		if (mgr.getActor().combatState == GameActor.CombatState.GUN_SHOOT) {
			mgr.getActor().asNpc().stopShootingGun();
		}
	}
}
