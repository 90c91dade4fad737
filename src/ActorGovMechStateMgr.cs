/*
 * Runs a melee boss that cannot be killed while any of its power source objects is still active.
 * Each update it scans objPowerSources and sets the forcefield, the kill lock and whether the NPC
 * can receive force from that scan, then processStates runs the current state routine. When the
 * target is in preferredAttackRange and in view, combat selection gives LUNGE, which this class
 * maps to the lungeHuge routine. In range but out of view it gives TURN, and out of range it gives
 * CLOSE_MELEE. The turn routine always ends by readying LUNGE.
 */
using UnityEngine;
using System.Collections;

public class ActorGovMechStateMgr : ActorMeleeEnemyStateMgr {

	public GameObject objForcefield;
	public GameObject[] objPowerSources;

	public override void onGameInit (InitLevel level) {
		if (level == InitLevel.THREE) {
			initStateRoutines();
			//add state routines
			dictStateRoutine[ActorState.StateId.LUNGE] = new ActorState("lungeHuge");
			dictStateRoutine.Add(ActorState.StateId.TURN, new ActorState("turn") );
			//init combat stats
			StateWeightInfo stateInfo = null;
			combatStateWeightInfoMgr = new StateWeightInfoMgr();
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.LUNGE, meleeStateInfo.lungeWeight));
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.FLURRY, meleeStateInfo.flurryWeight));
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.DEFEND, meleeStateInfo.defendWeight));
			
			// The dodge weight is split evenly between circling left and right, and both
			// directions share the same minimum re-entry interval.
			stateInfo = new StateWeightInfo ( ActorState.StateId.CIRCLE_LEFT, meleeStateInfo.dodgeWeight/2);
			stateInfo.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo ( stateInfo );
			
			stateInfo = new StateWeightInfo ( ActorState.StateId.CIRCLE_RIGHT, meleeStateInfo.dodgeWeight/2);
			stateInfo.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo ( stateInfo );
			//start state routine
			actorController.seekPos = m_actor.myTransform.position;
			homePos = m_actor.myTransform.position;
			readyState ();
			
			//collision layers
			m_actor.gameObject.layer = MyGameMgr.LAYER_ENEMY;
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
			effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			m_actor.asNpc().equipMelee();
		}
	}

	public override void onUpdate () {
		// Protection stays off only when no source is active. With two sources and one still
		// active, the forcefield shows, cannotKill is true and force is ignored. An empty array
		// leaves the boss unprotected.
		bool powerSourcesOk = true;
		for ( int i = 0; i < objPowerSources.Length; i++) {
			if ( objPowerSources[i].activeInHierarchy == true) {
				powerSourcesOk = false;
			}
		}
		objForcefield.SetActive( !powerSourcesOk );
		m_actor.asNpc().cannotKill = !powerSourcesOk;
		m_actor.asNpc().canReceiveForce = powerSourcesOk;
		processStates();
	}
	
	protected override ActorState.StateId selectCombatState() {
		// The range check comes first, so a target that is in view but too far away still yields
		// CLOSE_MELEE.
		if ( m_actor.isInRangePosition( targetEnemy.myTransform.position, preferredAttackRange)) {
			if ( m_actor.isPositionInView( targetEnemy.myTransform.position)) {
				return ActorState.StateId.LUNGE;
			}
			return ActorState.StateId.TURN;
		}
		return ActorState.StateId.CLOSE_MELEE;
	}
	
	//########################################################
	//State Routines
	//########################################################
	
	
	protected IEnumerator lungeHuge() {
		//close range
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		// The approach phase runs only when not already at an attack position, and gives up after
		// 5 seconds even if the target was not reached.
		if ( isAttackPos() == false) {
			//move closer
			actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange);
			setTimeout (5.0f);
			while ( isAtSeekPosOrAttackPos() == false && isTimeout() == false) {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				yield return null;
			}
		}
		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		
		//wind-up
		actorController.seekPos = m_actor.myTransform.position;
		m_actor.moveStateBase = Actor.MoveState.IDLE;
		// The wind-up re-pins seekPos every frame so the boss holds its ground until the attack
		// timer is ready.
		while ( m_actor.timerAttack.isReady() == false) {
			actorController.seekPos = m_actor.myTransform.position;
			m_actor.moveStateBase = Actor.MoveState.IDLE;
			yield return null;
		}
		
		//attack
		m_actor.onAttack();
		
		// A fixed 2.5 second recovery follows the attack before the next state is chosen.
		yield return new WaitForSeconds(2.5f);
		
		//do next state
		readyState();
	}
	
	protected IEnumerator turn() {
		setTimeout ( 4.0f);
		// Moves back while steering toward the target until it is in view at the 0.95 threshold,
		// or 4 seconds pass.
		while ( isTimeout() == false && m_actor.isPositionInView(targetEnemy.myTransform.position, 0.95f) == false) {
			m_actor.moveStateBase = Actor.MoveState.MOVE_BACK;
			actorController.seekPos = targetEnemy.myTransform.position;
			faceTarget(targetEnemy);
			yield return null;
		}
		// LUNGE is readied even on timeout, and lungeHuge will still wait out its wind-up and
		// attack.
		readyState (ActorState.StateId.LUNGE);
	}
	
	/// <summary>
	/// The offset is flattened to the horizontal plane before the dot product, so height difference
	/// is ignored. The result is 1 straight ahead, 0 to the side and -1 behind. A position at the
	/// actor's own spot normalizes to a zero vector and returns 0.
	/// </summary>
	public float checkViewDot ( Vector3 pos) {
		Vector3 v = pos - m_actor.myTransform.position;
		v.y = 0.0f;
		Debug.DrawRay ( m_actor.myTransform.position, m_actor.myTransform.forward * 5.0f, Color.red);
		Debug.DrawRay ( m_actor.myTransform.position, v.normalized * 5.0f, Color.green);
		return Vector3.Dot ( m_actor.myTransform.forward, v.normalized);
	}
}
