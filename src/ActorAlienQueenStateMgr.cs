/*
 * Drives a boss that alternates between melee lunges and bursts of ranged shots. After level-three
 * init registers the extra ranged state, selectCombatState decides on each call: when the melee
 * cooldown has expired it readies a melee weapon, closes in, and then lunges. Otherwise it readies
 * a ranged weapon and runs the shoot coroutine. The timeNextMelee field is shared between these
 * two methods and gates the switch.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ActorAlienQueenStateMgr : ActorEnemyStateMgr  {
   
    /// <summary>
    /// Starts at 0, so the first combat selection after spawning always takes the melee branch.
    /// </summary>
    protected float timeNextMelee = 0;

    public int minShots = 1;
    public int maxShots = 5;

    protected List<ActorState.StateId> listStateIds = new List<ActorState.StateId>();



    #region event handlers
    public override void onGameInit(GameBehaviour.InitLevel level) 
    {
        if (level == GameBehaviour.InitLevel.THREE)
        {
            initStateRoutines();
            // Adds the ranged state on top of the base routines; its string matches the shoot
            // coroutine below.
            dictStateRoutine.Add(ActorState.StateId.RANGED_ATTACK, new ActorState("shoot"));
            actorController.seekPos = m_actor.myTransform.position;
            homePos = transform.position;
            readyState(currentStateId);
            gameObject.layer = MyGameMgr.LAYER_ENEMY;
            effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
            m_actor.asNpc().equipRanged();
        }
    }
	#endregion

    #region state properties
	#endregion

	#region state methods
    protected override ActorState.StateId selectCombatState()
    {
        if (Time.time > timeNextMelee)
        {
            if (!m_actor.hasMeleeWeaponEquipped())
                return ActorState.StateId.READY_MELEE;
            if (!m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange))
                return ActorState.StateId.CLOSE_MELEE;
            
            // The cooldown advances only when a lunge is actually chosen; for example, at
            // Time.time 10 the next melee opens between 12 and 16.
            timeNextMelee = Time.time + UnityEngine.Random.Range(2.0f, 6.0f);
            return ActorState.StateId.LUNGE;
            
        }
        if (!m_actor.hasRangedWeaponEquipped())
            return ActorState.StateId.READY_RANGED;
        return ActorState.StateId.RANGED_ATTACK;
    }

    // fires a random number of shots at the target
    protected IEnumerator shoot()
    {
        // The integer Random.Range excludes its upper bound, hence the +1; with 1 and 5 this
        // yields 1 to 5 shots.
        int numAttacks = UnityEngine.Random.Range(minShots, maxShots+1);
        // Stops movement and pins seekPos to the current spot so the actor stands still while
        // firing.
        m_actor.moveStateBase = Actor.MoveState.IDLE;
        actorController.seekPos = m_actor.myTransform.position;
        while (numAttacks > 0)
        {
            faceTarget(targetEnemy);
            // A shot is counted only when the attack timer is ready, so the burst is paced by that
            // timer while the loop yields every frame.
            if (m_actor.timerAttack.isReady())
            {
                m_actor.onAttack();
                --numAttacks;
            }
            yield return null;
        }
        // Pauses for one attack interval after the burst before moving on to the next state.
        yield return new WaitForSeconds(m_actor.asNpc().attackInterval);
        readyState();
    }
    #endregion

    #region state methods
   
	#endregion
	public void onActivate()
	{
        print("activated ActorRangedEnemyStateMgr: "+gameObject.name);
    }
}
