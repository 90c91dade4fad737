/*
 * Controls an enemy that fires a short ranged burst, then dissolves out and reappears at one of
 * the tAttackPositions transforms. Init at level three adds RANGED_ATTACK and CUSTOM_ACTION1
 * routines, builds the weighted melee table and equips a ranged weapon if the inventory holds one.
 * selectCombatState readies or fires that weapon, or flees when none is carried. rangedAttack
 * chains straight into customAction1, whose readyState() returns control to normal selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorKavanaughStateMgr : ActorMeleeEnemyStateMgr {
    public Transform[] tAttackPositions;

	#region GameBehaviour interface
	public override void onGameInit(InitLevel level) {
		if (level == InitLevel.THREE) {
			initStateRoutines();
			
			dictStateRoutine.Add(ActorState.StateId.RANGED_ATTACK, new ActorState("rangedAttack"));
			dictStateRoutine.Add(ActorState.StateId.CUSTOM_ACTION1, new ActorState("customAction1"));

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
        if (m_actor.inventory.hasItemType(ItemDef.ItemType.WEAPON_RANGE)) {
            if (!m_actor.hasRangedWeaponEquipped()) {
                return ActorState.StateId.READY_RANGED;
            } else {
                return ActorState.StateId.RANGED_ATTACK;
            }	   
        } else {
			return ActorState.StateId.FLEE;
        }
    }

    protected IEnumerator rangedAttack() {
        // Integer Random.Range excludes the upper bound, so the burst is 1 or 2 shots.
        int numAttacks = Random.Range(1, 3);
        m_actor.moveStateBase = Actor.MoveState.IDLE;
        actorController.seekPos = m_actor.myTransform.position;

        while (numAttacks > 0) {
            faceTarget(targetEnemy);
            // Shots go out only when the attack timer is ready; on other frames the loop just
            // keeps facing the target.
            if (m_actor.timerAttack.isReady()) {
                m_actor.onAttack();
                numAttacks--;
            }
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);
        readyState(ActorState.StateId.CUSTOM_ACTION1);
    }

    protected IEnumerator customAction1() {
        // The destination index is drawn uniformly from 0 to Length-1 and fixed before the fade
        // begins.
        Transform tDest = tAttackPositions[Random.Range(0, tAttackPositions.Length)];

        // Switches to the death shader with dissolve power 1 and the death colour, so the loop
        // below can animate the model out.
        m_actor.getModel().setModelShader(m_actor.getModel().getDeathShader());
        m_actor.getModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1.0f);
        m_actor.getModel().setModelShaderColor(GameModel.PROP_DISSOLVE_COLOR, m_actor.getModel().getDeathColor());

        float timeElapsed = 0;
        bool done = false;
        float totalTime = 1.0f;
        while (!done) {
            timeElapsed += Time.deltaTime;
            float t = timeElapsed / totalTime;
            // t is clamped at 1.1 rather than 1, so the last frame writes 1 - 1.1 = -0.1, just
            // past fully dissolved. Example: with totalTime 1 s and 0.5 s elapsed, power is 0.5.
            if (t >= 1.1f) {
                t = 1.1f;
                done = true;
            }
            m_actor.moveStateBase = Actor.MoveState.IDLE;
            m_actor.getModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1.0f - t);
            yield return null;
        }
        // The teleport happens only after the model has fully dissolved, so the move itself is not
        // seen.
        m_actor.myTransform.position = tDest.position;
        m_actor.myTransform.rotation = tDest.rotation;
        done = false;
        timeElapsed = 0;
        while (!done) {
            timeElapsed += Time.deltaTime;
            float t = timeElapsed / totalTime;
            if (t >= 1.1f) {
                t = 1.1f;
                done = true;
            }
            m_actor.moveStateBase = Actor.MoveState.IDLE;
            // Mirror of the first loop: t - 0.1 runs from about -0.1 up to 1.0, bringing the model
            // back in at the new spot.
            m_actor.getModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, t - 0.1f);
            yield return null;
        }
        readyState();
    }
	#endregion

	#endregion


}
