/*
 * Runs an enemy that opens with ranged attacks and switches to melee once the target comes within
 * switchToMeleeRange or it has made its quota of ranged attacks. The quota is drawn once at init,
 * and totalRangedAttacks only ever grows here, so after reaching it the actor stays in melee.
 * Melee selection uses the same weighted draw as the other melee enemies, and ranged combat runs
 * rangedAttack.
 */
using UnityEngine;
using System.Collections;

public class ActorJellyfishStateMgr : ActorMeleeEnemyStateMgr {

	public float switchToMeleeRange = 5.0f;
	public int numRangedAttacksMin = 3;
	public int numRangedAttacksMax = 5;
	protected int numRangedAttacksToPerform;
	protected int totalRangedAttacks;
	
	
	public override void onGameInit (InitLevel level) {
		if ( level == InitLevel.THREE) {
			initStateRoutines();
			dictStateRoutine.Add(ActorState.StateId.RANGED_ATTACK, new ActorState("rangedAttack") );
			// Inclusive quota: with min 3 and max 5 the actor makes 3, 4 or 5 ranged attacks
			// before melee.
			numRangedAttacksToPerform = Random.Range(numRangedAttacksMin, numRangedAttacksMax+1);
			
			//init combat stats
			actorController.seekPos = m_actor.myTransform.position;
			StateWeightInfo stateInfo = null;
			combatStateWeightInfoMgr = new StateWeightInfoMgr();
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.LUNGE, meleeStateInfo.lungeWeight));
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.FLURRY, meleeStateInfo.flurryWeight));
			combatStateWeightInfoMgr.addInfo ( new StateWeightInfo ( ActorState.StateId.DEFEND, meleeStateInfo.defendWeight));
			
			stateInfo = new StateWeightInfo ( ActorState.StateId.CIRCLE_LEFT, meleeStateInfo.dodgeWeight/2);
			stateInfo.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo ( stateInfo );
			
			stateInfo = new StateWeightInfo ( ActorState.StateId.CIRCLE_RIGHT, meleeStateInfo.dodgeWeight/2);
			stateInfo.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo ( stateInfo );
			
			
			//start state routine
			actorController.seekPos = m_actor.myTransform.position;
			homePos = m_actor.myTransform.position;
			readyState (currentStateId);
			
			//collision layers
			gameObject.layer = MyGameMgr.LAYER_ENEMY;
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
			effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			// Starts with the ranged weapon if one is carried, so the opening ranged phase needs
			// no ready step.
			if ( m_actor.inventory.hasItemType( ItemDef.ItemType.WEAPON_RANGE)) {
				m_actor.asNpc().equipRanged();
			} else {
				m_actor.asNpc().equipMelee();
			}
		}
	}
	
	protected override ActorState.StateId selectCombatState() {
		if ( m_actor.isInRangePosition( targetEnemy.myTransform.position, switchToMeleeRange) ||
			 totalRangedAttacks >= numRangedAttacksToPerform ) {
			//melee combat
			if ( m_actor.inventory.hasItemType( ItemDef.ItemType.WEAPON_MELEE) == false) {
				return ActorState.StateId.RETREAT;
			} 
			if ( m_actor.hasMeleeWeaponEquipped() == false) {
				return ActorState.StateId.READY_MELEE;
			} 
			if (m_actor.isInRangePosition( targetEnemy.myTransform.position, preferredAttackRange) == false) {
				return ActorState.StateId.CLOSE_MELEE;
			} 
			//select combat stuff
			if ( combatStateWeightInfoMgr != null) {
				selectedStateWeightInfo = null;
				// Up to 50 draws skip states whose minimum re-entry interval has not passed. Every
				// weighted id must be registered, and if all draws fail the result is LUNGE.
				for ( int tryCt = 0; tryCt < 50; tryCt++) {
					selectedStateWeightInfo = combatStateWeightInfoMgr.generate();
					if ( selectedStateWeightInfo != null && selectedStateWeightInfo.verifyInterval(dictStateRoutine[selectedStateWeightInfo.stateId].timeLastEnter)) {
						return selectedStateWeightInfo.stateId;
					}
				}
			}
			return ActorState.StateId.LUNGE;
		} 
		// In the ranged phase, lacking a ranged weapon falls through to CLOSE_MELEE.
		if ( m_actor.inventory.hasItemType( ItemDef.ItemType.WEAPON_RANGE)) {
			if ( m_actor.hasRangedWeaponEquipped() == false) {
				return ActorState.StateId.READY_RANGED;
			} else {
				//ranged, return in priority
				return ActorState.StateId.RANGED_ATTACK;
			}
		}
		return ActorState.StateId.CLOSE_MELEE;
	}
	
	protected IEnumerator rangedAttack() {
		// Integer Random.Range excludes the upper bound, so each burst is 2 or 3 attacks.
		int numAttacks = Random.Range(2, 4);
		m_actor.moveStateBase = Actor.MoveState.IDLE;
		actorController.seekPos = m_actor.myTransform.position;
		while ( numAttacks > 0) {
			
			faceTarget( targetEnemy);
			// Each fired attack counts toward the quota. Reaching it mid-burst does not end the
			// burst; the switch happens at the next selection.
			if ( m_actor.isInView(targetEnemy) && m_actor.timerAttack.isReady()) {
				m_actor.onAttack();
				totalRangedAttacks++;
				numAttacks--;
			} else if ( targetEnemy == null) {
				break;
			}
			yield return null;
		}
		//do next state
		readyState();
	}
}
