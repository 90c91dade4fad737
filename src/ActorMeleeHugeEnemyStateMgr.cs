/*
 * Large melee enemy that attacks only what is in front of it: LUNGE is rebound to lungeHuge and a
 * TURN state is added. In range with the target in view it lunges; in range but out of view it
 * turns; otherwise it closes in. turn always hands off to LUNGE, so every turn is followed by an
 * attack attempt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorMeleeHugeEnemyStateMgr : ActorMeleeEnemyStateMgr {
	
	#region GameBehaviour interface
	public override void onGameInit(InitLevel level) {
		if (level == InitLevel.THREE) {
			initStateRoutines();

			// The indexer replaces or inserts the LUNGE entry, whereas Dictionary.Add throws on a
			// key that already exists.
			dictStateRoutine[ActorState.StateId.LUNGE] = new ActorState("lungeHuge");
			dictStateRoutine.Add(ActorState.StateId.TURN, new ActorState("turn"));
			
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

			homePos = m_actor.myTransform.position;

			// Called with no argument, unlike the sibling managers, which pass currentStateId.
			readyState();
			m_actor.gameObject.layer = MyGameMgr.LAYER_ENEMY;
			
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
            effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			m_actor.asNpc().equipMelee();
		}
	}
	#endregion

	#region Regular States
	protected override ActorState.StateId selectCombatState() {
		if (m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange)) {
			if (m_actor.isPositionInView(targetEnemy.myTransform.position)) {
				return ActorState.StateId.LUNGE;
			}
			return ActorState.StateId.TURN;
		} else {
			return ActorState.StateId.CLOSE_MELEE;
		}
	}
	
	protected IEnumerator lungeHuge() {
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		// If not already at an attack position, it approaches for at most 5 seconds. It then
		// stands idle, re-pinning the seek point each frame, until the attack timer is ready.
		if (!isAttackPos()) {		
			actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange);
			setTimeout(5.0f);
			while (!isAtSeekPosOrAttackPos() && !isTimeout()) {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				yield return null;
			}
		}
		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		actorController.seekPos = m_actor.myTransform.position;
		m_actor.moveStateBase = Actor.MoveState.IDLE;
		while (!m_actor.timerAttack.isReady()) {
			actorController.seekPos = m_actor.myTransform.position;
			m_actor.moveStateBase = Actor.MoveState.IDLE;
            yield return null;
        }
		m_actor.onAttack();
		// A 2.5-second recovery after the swing before the next decision.
		yield return new WaitForSeconds(2.5f);
		readyState();
	}
	
	protected IEnumerator turn() {
		setTimeout(4.0f);
		// Backs up while steering to face the target until the view check with 0.95 passes or 4
		// seconds elapse.
		while (!isTimeout() && !m_actor.isPositionInView(targetEnemy.myTransform.position, 0.95f)) {
			m_actor.moveStateBase = Actor.MoveState.MOVE_BACK;
			actorController.seekPos = targetEnemy.myTransform.position;
			faceTarget(targetEnemy);
			yield return null;
		}
		readyState(ActorState.StateId.LUNGE);
	}
	
	/// <summary>
	/// Horizontal dot product of the forward vector with the direction to pos: 1 straight ahead, 0
	/// to the side, -1 behind; a point 45 degrees off gives about 0.71. It also draws debug rays.
	/// </summary>
	public float checkViewDot(Vector3 pos) {
		Vector3 targetDir = pos - m_actor.myTransform.position;
		targetDir.y = 0.0f;
		Debug.DrawRay(m_actor.myTransform.position, m_actor.myTransform.forward * 5, Color.red);
		Debug.DrawRay(m_actor.myTransform.position, targetDir.normalized * 5, Color.green);
		return Vector3.Dot(m_actor.myTransform.forward, targetDir.normalized);
	}
	#endregion
}
