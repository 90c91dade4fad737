/*
 * Enemy that fires ranged bursts until it has fired a random quota of shots or the target comes
 * within switchToMeleeRange, then fights in melee. numRangedAttacksToPerform is rolled once at
 * init and totalRangedAttacks is counted up by rangedAttack. Once the count reaches the quota,
 * selectCombatState takes the melee branch on every later call, even at range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorMeleeAndRangedEnemyStateMgr : ActorMeleeEnemyStateMgr {
	/// <summary>
	/// Compared against totalRangedAttacks, which nothing in this class resets.
	/// </summary>
	protected int numRangedAttacksToPerform;
	protected int totalRangedAttacks;

	public float switchToMeleeRange = 5.0f;
	public int numRangedAttacksMin = 3;
	public int numRangedAttacksMax = 5;
	
	#region GameBehaviour interface
	public override void onGameInit(InitLevel level) {
		if (level == InitLevel.THREE) {
			initStateRoutines();
			
			dictStateRoutine.Add(ActorState.StateId.RANGED_ATTACK, new ActorState("rangedAttack"));
			// Integer Random.Range excludes the max, hence the +1: with the defaults 3 and 5 the
			// quota is 3, 4 or 5.
			numRangedAttacksToPerform = Random.Range(numRangedAttacksMin, numRangedAttacksMax + 1);
			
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
			homePos = m_actor.myTransform.position;

			readyState(currentStateId);

			gameObject.layer = MyGameMgr.LAYER_ENEMY;
		
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
            effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			if (m_actor.inventory.hasItemType(ItemDef.ItemType.WEAPON_RANGE)) {
				m_actor.asNpc().equipRanged();
			}
			else {
				m_actor.asNpc().equipMelee();
			}
		}
	}
	#region Regular States
    protected override ActorState.StateId selectCombatState() {
		// Example: with a quota of 4 and four shots fired, the melee branch is taken even when the
		// target stands 20 units away.
		if (m_actor.isInRangePosition(targetEnemy.myTransform.position, switchToMeleeRange) || totalRangedAttacks >= numRangedAttacksToPerform) {
			if (!m_actor.inventory.hasItemType(ItemDef.ItemType.WEAPON_MELEE)) {
				return ActorState.StateId.RETREAT;
			} else if (!m_actor.hasMeleeWeaponEquipped()) {
				return ActorState.StateId.READY_MELEE;
			} else if (!m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange)) {
				return ActorState.StateId.CLOSE_MELEE;
			} else {
				if (combatStateWeightInfoMgr != null) {
					selectedStateWeightInfo = null;
					//trying to find an actionstate that is not on mandatory cooldown
					for (int i = 0; i < 50; i++) {
						selectedStateWeightInfo = combatStateWeightInfoMgr.generate();
						if (selectedStateWeightInfo != null) {
							if (selectedStateWeightInfo.verifyInterval(dictStateRoutine[selectedStateWeightInfo.stateId].timeLastEnter)) {
								return selectedStateWeightInfo.stateId;
							}
						}
					}
				}				
				return ActorState.StateId.LUNGE;
			}
        } else {
			if (m_actor.inventory.hasItemType(ItemDef.ItemType.WEAPON_RANGE)) {
				if (!m_actor.hasRangedWeaponEquipped()) {
					return ActorState.StateId.READY_RANGED;
				} else {
					return ActorState.StateId.RANGED_ATTACK;
				}	   
			} else {
				return ActorState.StateId.CLOSE_MELEE;				
			}
		}
    }

    protected IEnumerator rangedAttack() {
        // Bursts are 2 or 3 shots, since the upper bound is excluded.
        int numAttacks = Random.Range(2, 4);
        m_actor.moveStateBase = Actor.MoveState.IDLE;
        actorController.seekPos = m_actor.myTransform.position;

        while (numAttacks > 0) {
            faceTarget(targetEnemy);
			// A shot needs the target in view and the timer ready; each shot counts toward the
			// switch to melee.
			if (m_actor.isInView(targetEnemy) && m_actor.timerAttack.isReady()) {
                m_actor.onAttack();	
				totalRangedAttacks++;
                numAttacks--;
            } else if (targetEnemy == null) {
                break;
            }
            yield return null;
        }
        readyState();
    }
	#endregion

	#endregion


}
