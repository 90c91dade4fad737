/*
 * Drives a jumping enemy: at init level three it registers CHARGE to run jumpClose and
 * CUSTOM_ACTION1 to run stationary, sets its layers and equips melee. selectCombatState picks
 * LUNGE within preferredAttackRange and CHARGE otherwise, so an out-of-range target is reached by
 * a leap. Each coroutine ends with readyState() to hand control back to the state machine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ActorJumperStateMgr : ActorEnemyStateMgr {

    public string animJump;
	protected List<ActorState.StateId> listStateIds = new List<ActorState.StateId>();

	#region GameBehaviour interface
	public override void onGameInit(InitLevel level) {
		if (level == InitLevel.THREE) {
			initStateRoutines();
			
			dictStateRoutine.Add(ActorState.StateId.CHARGE, new ActorState("jumpClose"));
			dictStateRoutine.Add(ActorState.StateId.CUSTOM_ACTION1, new ActorState("stationary"));

			actorController.seekPos = m_actor.myTransform.position;
			homePos = transform.position;

			readyState(currentStateId);

			gameObject.layer = MyGameMgr.LAYER_ENEMY;
		
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
			m_actor.asNpc().equipMelee();
		}
	}

	#region Regular States
	protected IEnumerator stationary() {
		setTimeout(3.0f);
		while (!isTimeout()) {
			actorController.seekPos = m_actor.myTransform.position;
			// If another NPC stands on this actor's own spot, it walks to the base attack position
			// instead of idling, so the two do not stack.
			if (isNpcBlockingPos(actorController.seekPos)) {
				actorController.seekPos = getBaseAttackPosition(targetEnemy);
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			} else {
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			}
			faceTarget(targetEnemy);
			yield return null;
		}
		readyState();
	}

	protected IEnumerator jumpClose() {
		print("start jump");
        // For one second the seek point is recomputed each frame at a 2-unit offset from the
        // target, so the landing follows a moving target.
        actorController.seekPos = getPosFromTarget(targetEnemy, 2.0f);
		m_actor.startJump(getDirToTarget(targetEnemy));
		setTimeout(1.0f);
        while (!isTimeout()) {
            actorController.seekPos = getPosFromTarget(targetEnemy, 2.0f);            
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
            yield return null;
        }
		readyState();
	}
	#endregion


	#region Combat
	protected override ActorState.StateId selectCombatState() {
        if (m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange)) {
			return ActorState.StateId.LUNGE;
		}
		return ActorState.StateId.CHARGE;
	}
	#endregion

	#endregion

    public void onActivate() {
        print("activated ActorRangedEnemyStateMgr: " + gameObject.name);
    }
}
