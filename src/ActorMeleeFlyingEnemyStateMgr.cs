/*
 * Flying melee enemy that swoops. While the actor is flying, selectCombatState always picks
 * CUSTOM_ATTACK1, which is mapped to swoopAttack; otherwise it defers to the inherited choice. A
 * swoop flies at the target, strikes, carries on past it and climbs to a raised point before
 * readyState() picks again. Its target search drops the line-of-sight check of the base class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorMeleeFlyingEnemyStateMgr : ActorMeleeEnemyStateMgr {
	#region Flying stats
	public float swoopMinRange = 10.0f;
	public float swoopMaxRange = 25.0f;
	public float swoopMinHeightOffset = 5.0f;
	public float swoopMaxHeightOffset = 8.0f;
	public float swoopResetRange = 5.0f;
	#endregion
	
	#region GameBehaviour interface
	public override void onGameInit(InitLevel level) {
		if (level == InitLevel.THREE) {
			initStateRoutines();
			dictStateRoutine.Add(ActorState.StateId.CUSTOM_ATTACK1, new ActorState("swoopAttack"));
			
			actorController.seekPos = m_actor.myTransform.position;
			
			StateWeightInfo stateWeightInfo = null;
			
			combatStateWeightInfoMgr = new StateWeightInfoMgr();
			combatStateWeightInfoMgr.addInfo(new StateWeightInfo(ActorState.StateId.LUNGE, meleeStateInfo.lungeWeight));
			combatStateWeightInfoMgr.addInfo(new StateWeightInfo(ActorState.StateId.FLURRY, meleeStateInfo.flurryWeight));
			combatStateWeightInfoMgr.addInfo(new StateWeightInfo(ActorState.StateId.DEFEND, meleeStateInfo.defendWeight));
			stateWeightInfo = new StateWeightInfo(ActorState.StateId.CIRCLE_LEFT, meleeStateInfo.dodgeWeight / 2);
			stateWeightInfo.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo(stateWeightInfo);
			stateWeightInfo = new StateWeightInfo(ActorState.StateId.CIRCLE_RIGHT, meleeStateInfo.dodgeWeight / 2);
			stateWeightInfo.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo(stateWeightInfo);
		
			actorController.seekPos = m_actor.myTransform.position;
			homePos = transform.position;

			readyState(currentStateId);
			gameObject.layer = MyGameMgr.LAYER_ENEMY;
			
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
            effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			m_actor.asNpc().equipMelee();
		}
	}
	#endregion
	
	#region Regular States
	protected override ActorState.StateId selectCombatState() {
		if (m_actor.isFlying) {
			return ActorState.StateId.CUSTOM_ATTACK1;
		}
		return base.selectCombatState();
	}
	
	protected IEnumerator swoopAttack() {
		print("Starting swoop attack");
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		actorController.seekPos = targetEnemy.myTransform.position;
		setTimeout(10.0f);
		// Phase one: chase the target's current position for up to 10 seconds until within
		// preferredAttackRange.
		while (!m_actor.isInRangePosition(actorController.seekPos, preferredAttackRange) && !isTimeout()) {
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			actorController.seekPos = targetEnemy.myTransform.position;
			faceTarget(targetEnemy);			
			yield return null;
		}
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		// A speed scale of 0 holds the actor in place for the strike and for the 1-second pause
		// below, while it keeps facing the target.
		m_actor.setMoveSpeedScale(0.0f);
		if (m_actor.timerAttack.isReady()) {
			m_actor.onAttack();
		}

		// Float Random.Range includes both ends, so with the defaults the overshoot is 10 to 25
		// units, doubled to 20 to 50 against a flying target.
		float resetRange = Random.Range(swoopMinRange, swoopMaxRange);
		if (targetEnemy.isFlying) {
			resetRange *= 2;	
		}
		// The point lies straight ahead along the current facing, so the swoop carries on past the
		// target.
		actorController.seekPos = m_actor.myTransform.position + m_actor.myTransform.forward * resetRange;
		setTimeout(1.0f);
		while (!isTimeout()) {
			faceTarget(targetEnemy);
			yield return null;
		}
		m_actor.setMoveSpeedScale(1.0f);
		// Adds 5 to 8 units of height by default; the climb ends within swoopResetRange of that
		// point or after 10 seconds.
		actorController.seekPos += Vector3.up * Random.Range(swoopMinHeightOffset, swoopMaxHeightOffset);
		
		setTimeout(10.0f);
		while (!m_actor.isInRangePosition(actorController.seekPos, swoopResetRange) && !isTimeout()) {
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			yield return null;
		}
		readyState();
	}
	#endregion

	/// <summary>
	/// Same as the base check but without the raycast: a living, non-sneaking player anywhere
	/// within range is taken.
	/// </summary>
	protected override GameActor findEnemyInRange(float range) {
		if (m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range)) {
			if (GameActorPlayer.instance.isDead()) {
				return null;
			}
			if (GameActorPlayer.instance.isSneaking) {
				return null;
			}
			return GameActorPlayer.instance;
		} else {
			return null;
		}
	}
}
