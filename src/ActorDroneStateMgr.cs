/*
 * Controls a ranged enemy that equips its ranged weapon at init and, once it has a target, either
 * holds position or closes in. selectCombatState picks the stationary routine when the target is
 * within maxRange and the charge routine otherwise; each routine ends with readyState so the next
 * choice is made afresh. Both routines move to a base attack position when another NPC occupies
 * the spot they want. Targeting and help calls come from ActorEnemyStateMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorDroneStateMgr : ActorEnemyStateMgr
{
	protected List<ActorState.StateId> 	listStateIds = new List<ActorState.StateId>();
	
	/// <summary>
	/// Distance from the target that charge aims for; maxRange is the distance inside which the
	/// drone stops charging and holds its ground.
	/// </summary>
	public float minRange = 5.0f;
	public float maxRange = 15.0f;
	
	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.THREE)
		{
			initStateRoutines();
			
			// add an additional state routine
			dictStateRoutine.Add(StateId.CHARGE, new ActorState("charge"));
			dictStateRoutine.Add(StateId.CUSTOM_ACTION1, new ActorState("stationary"));
			
			actorController.seekPos = m_actor.myTransform.position;

			homePos = this.transform.position;
			
			readyState(currentStateId);
			
			this.gameObject.layer = MyGameMgr.LAYER_ENEMY;
			
			m_actor.asNpc().equipRanged();
		}
	}
	
	/// <summary>
	/// Holds for 3 seconds, re-anchoring seekPos to the current position each frame, so the drone
	/// only moves when another NPC is found blocking that spot.
	/// </summary>
	protected IEnumerator stationary()
	{
		setTimeout(3.0f);
		
		while (!isTimeout())
		{
			actorController.seekPos = m_actor.myTransform.position;
			
			// if another npc blocks this spot, move to an attack position
			if (isNpcBlockingPos(actorController.seekPos))
			{
				actorController.seekPos = getBaseAttackPosition(targetEnemy);
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			}
			else
			{
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			}
			
			faceTarget(targetEnemy);
			
			yield return null;
		}

		readyState();
	}
	
	protected IEnumerator charge()
	{
		actorController.seekPos = getPosFromTarget(targetEnemy, minRange);
		
		setTimeout(10.0f);
		
		// The goal is recomputed every frame because the target keeps moving; the charge gives up
		// after 10 seconds.
		while (!isAtSeekPos() && !isTimeout())
		{
			// need to be closer
			actorController.seekPos = getPosFromTarget(targetEnemy, minRange);
			
			if (isNpcBlockingPos(actorController.seekPos))
			{
				actorController.seekPos = getBaseAttackPosition(targetEnemy);
			}
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;

			yield return null;
		}
		
		readyState();
	}
	


	/// <summary>
	/// Reads targetEnemy's position, so it relies on a target being set. With maxRange 15, a target
	/// at 12 units gives the stationary routine; at 20 units it gives a charge toward a point 5
	/// units away.
	/// </summary>
	protected override StateId selectCombatState()
	{
		if (m_actor.isInRangePosition(targetEnemy.myTransform.position, maxRange))
		{
			return StateId.CUSTOM_ACTION1;
		}
		
		return StateId.CHARGE;
	}



	
	public void onActivate()
	{	
		print ("activated ActorRangedEnemyStateMgr: " + gameObject.name);
	}

}
