/*
 * Runs a gun-wielding enemy. Combat selection readies a ranged weapon that is carried but not
 * equipped, and from time to time sends the actor to a cover point. Otherwise it picks a shooting
 * state, standing still three times as often as strafing left or right. Each shooting routine
 * fires a random number of shots, each only when the target is in view and canAttack passes, then
 * waits attackInterval before readyState. Without a ranged weapon in inventory, selection returns
 * RETREAT.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorGunEnemyStateMgr : ActorEnemyStateMgr {
	
	/// <summary>
	/// Shot counts are drawn with maxShots+1 as the exclusive integer bound, so both limits are
	/// inclusive: 1 and 5 give 1 to 5 shots.
	/// </summary>
	public int minShots = 1;
	public int maxShots = 5;
	/// <summary>
	/// Zero or less disables cover. A positive value is both the minimum gap between cover moves
	/// and the cap on travel time to cover.
	/// </summary>
	public float coverInterval;
	/// <summary>
	/// When empty, the cover state readies the next state immediately.
	/// </summary>
	public Transform[] tCover;
	
	protected float timeLastCover;
	
	/// <summary>
	/// Reused buffer, cleared and refilled on every selection.
	/// </summary>
	protected List<ActorState.StateId> listStateIds = new List<ActorState.StateId>();
	
	public override void onGameInit (InitLevel level) {
		if ( level == InitLevel.THREE) {
			initStateRoutines();
			//add state routines
			dictStateRoutine.Add(ActorState.StateId.RANGED_ATTACK, new ActorStateShootGun( "shootGun") );
			dictStateRoutine.Add(ActorState.StateId.RANGED_ATTACK_LEFT, new ActorStateShootGun( "shootGunLeft") );
			dictStateRoutine.Add(ActorState.StateId.RANGED_ATTACK_RIGHT, new ActorStateShootGun( "shootGunRight") );
			dictStateRoutine.Add(ActorState.StateId.COVER, new ActorState("cover") );
			
			//start state routine
			actorController.seekPos = m_actor.myTransform.position;
			homePos = transform.position;
			readyState (currentStateId);
			
			//collision layers
			gameObject.layer = MyGameMgr.LAYER_ENEMY;
			m_actor.asNpc().equipRanged();
		}
	}
	
	
	protected override ActorState.StateId selectCombatState() {
		if ( m_actor.inventory.hasItemType( ItemDef.ItemType.WEAPON_RANGE)) {
			if ( m_actor.hasRangedWeaponEquipped() == false) {
				return ActorState.StateId.READY_RANGED;
			} else {
				//ranged, return in priority
				if ( coverInterval > 0.0f && Time.time - timeLastCover > coverInterval) {
					timeLastCover = Time.time;
					return ActorState.StateId.COVER;
				}
				// Three of the five entries are RANGED_ATTACK, giving standing fire 60 percent and
				// each strafe 20 percent.
				listStateIds.Clear();
				listStateIds.Add( ActorState.StateId.RANGED_ATTACK);
				listStateIds.Add( ActorState.StateId.RANGED_ATTACK);
				listStateIds.Add( ActorState.StateId.RANGED_ATTACK);
				listStateIds.Add( ActorState.StateId.RANGED_ATTACK_LEFT);
				listStateIds.Add( ActorState.StateId.RANGED_ATTACK_RIGHT);
				return listStateIds[Random.Range(0,listStateIds.Count)];
			}
		}
		return ActorState.StateId.RETREAT;
	}
	//CORTINES 
	
	protected IEnumerator shootGun() {		
		//face target
		int numAttacks = Random.Range(minShots, maxShots+1);
		// The actor stands still at its current spot while shooting.
		m_actor.moveStateBase = Actor.MoveState.IDLE;
		actorController.seekPos = m_actor.myTransform.position;
		// Without a weapon no shots are fired, but the attackInterval wait still runs.
		if ( m_actor.currentWeapon == null) {
			print ("No weapon!");
			numAttacks = 0;
		}
		while ( numAttacks > 0) {
			faceTarget( targetEnemy);
			// A shot counts only when it actually fires, so the loop can wait indefinitely for
			// view and attack timer.
			if ( m_actor.isInView( targetEnemy) && canAttack() ) {
				m_actor.currentWeapon.onRelease();
				numAttacks--;
			}
			yield return null;
			
			// Checked after each frame's yield, a sneaking player cancels all remaining shots.
			if ( GameActorPlayer.instance.isSneaking) {
				numAttacks = 0;
				print ("player sneaking");
			}
		}
		yield return new WaitForSeconds ( m_actor.asNpc().attackInterval);		

		//do next state
		readyState();
	}
	
	protected IEnumerator shootGunLeft() {		
		//face target
		int numAttacks = Random.Range(minShots, maxShots+1);
		// The strafe target lies to the actor's left at a random distance based on 3.0f. Once
		// reached, the actor idles while still shooting.
		actorController.seekPos = m_actor.myTransform.position + m_actor.myTransform.right * -GameUtil.getRandomVariance( 3.0f, 0.5f);
		m_actor.moveStateBase = Actor.MoveState.STRAFE_LEFT;
		
		while ( numAttacks > 0) {			
			if ( actorController.isAtSeekPos() == false) {
				m_actor.moveStateBase = Actor.MoveState.STRAFE_LEFT;
			} else {
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			}
			faceTarget( targetEnemy);
			if ( m_actor.isInView( targetEnemy) && canAttack() ) {
				m_actor.currentWeapon.onRelease();
				numAttacks--;
			} else if ( targetEnemy == null) {
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds ( m_actor.asNpc().attackInterval);		
		

		//do next state
		readyState();
	}
	
	/// <summary>
	/// Shots need a ready attack timer and an actor that is not knocked down.
	/// </summary>
	protected bool canAttack() {
		if ( m_actor.timerAttack.isReady() && m_actor.isKnockedDown() == false) {
			return true;
		} else {
			return false;
		}
	}
	
	protected IEnumerator shootGunRight() {		
		//face target
		int numAttacks = Random.Range(minShots, maxShots+1);
		// Mirror of shootGunLeft using the actor's right side.
		actorController.seekPos = m_actor.myTransform.position + m_actor.myTransform.right * GameUtil.getRandomVariance( 3.0f, 0.5f);
		m_actor.moveStateBase = Actor.MoveState.STRAFE_RIGHT;
		while ( numAttacks > 0) {			
			if ( actorController.isAtSeekPos() == false) {
				m_actor.moveStateBase = Actor.MoveState.STRAFE_RIGHT;
			} else {
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			}
			faceTarget( targetEnemy);
			if ( m_actor.isInView( targetEnemy) && canAttack() ) {
				m_actor.currentWeapon.onRelease();
				numAttacks--;
			} else if ( targetEnemy == null) {
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds ( m_actor.asNpc().attackInterval);		

		
		//do next state
		readyState();
	}
	
	
	protected IEnumerator cover() {
		//move towards cover...
		if ( tCover.Length > 0) {
			// Picks a random cover point and jitters the destination within half a unit.
			Vector3 coverPos = tCover[Random.Range(0, tCover.Length)].position;
			actorController.seekPos = coverPos + 0.5f * Random.insideUnitSphere;
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			float timeMoveStart = Time.time;
			// Travel stops on arrival or after coverInterval seconds, whichever comes first.
			while ( actorController.isAtSeekPos() == false && Time.time - timeMoveStart < coverInterval) {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				yield return null;
			}
			//stay for a lil bit
			float timeRemaining = Random.Range(1.0f, 3.0f);
			// Holds position for 1 to 3 seconds, turning toward the target each frame.
			while ( timeRemaining > 0.0f) {
				faceTarget( targetEnemy);
				timeRemaining -= Time.deltaTime;
				actorController.seekPos = m_actor.myTransform.position;
				yield return null;
			}
			//start cover fire
			if ( isValidRoamPos( m_actor.myTransform.position + 2.0f * m_actor.myTransform.right)) {
				readyState( ActorState.StateId.RANGED_ATTACK_RIGHT);
			} else if ( isValidRoamPos( m_actor.myTransform.position + -2.0f * m_actor.myTransform.right)) {
				readyState( ActorState.StateId.RANGED_ATTACK_LEFT);
			} else {
				readyState( ActorState.StateId.RANGED_ATTACK);
			}
		} else {
			readyState();

		}
	}
	
	/// <summary>
	/// Dead actors and sourceless hits are ignored. The attacker becomes the target only when none
	/// is set, and allies are always called.
	/// </summary>
	public override void onHit(GameActor actorSource, int damage) {
		if ( m_actor.isDead()) {
			return;
		}
		if ( actorSource == null) {
			return;
		}
		if ( targetEnemy == null) {
			print ("hit by actor: " + actorSource.name);
			attackGameActor(actorSource);
		} else {
		}
		callForHelp();
	}

	public void onActivate() {
		UnityEngine.MonoBehaviour.print ("activated ActorRangedEnemyStateMgr: " + gameObject.name);
	}
}
