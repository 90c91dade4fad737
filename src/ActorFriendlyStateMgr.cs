/*
 * Runs a friendly companion that, when aidPlayerInCombat is set, targets the nearest living actor
 * on the enemy layer while the player is close and either fighting or searchForEnemies is on.
 * onUpdate refreshes the target every tick and, if the companion is not already in combat, starts
 * a combat state before processStates advances the current one. Companions carrying a ranged
 * weapon mix shooting with retreating; others only retreat. Without aidPlayerInCombat the
 * companion finds no targets and is marked cannotKill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorFriendlyStateMgr : ActorStateMgr
{
	protected List<ActorState.StateId> 	listStateIds = new List<ActorState.StateId>();
	
	public bool aidPlayerInCombat;
	
	// if searchForEnemies then assist by attacking any guy I can find
	public bool searchForEnemies;
	
	/// <summary>
	/// How close the player must be to the companion before it will look for enemies.
	/// </summary>
	public float playerNearRange = 10.0f;
	/// <summary>
	/// Used both as the search radius for new enemies and as the distance within which a current
	/// target is kept.
	/// </summary>
	public float maxEnemyRange = 20.0f;
	
	void Awake()
	{
		// All game behaviours must be registered.
		GameMgr.registerGameBehaviour(this, 0.25f);
		
		m_actor = GetComponent<GameActor>();
		actorController = GetComponent<ActorController>();
		cc = GetComponent<CharacterController>();
	}

	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.THREE)
		{
			initStateRoutines();
			
			// add an additional state routine
			dictStateRoutine.Add(StateId.RANGED_ATTACK, new ActorStateShootGun("shootGun"));
			
			actorController.seekPos = m_actor.myTransform.position;

			homePos = this.transform.position;
			
			readyState(currentStateId);
			
			this.gameObject.layer = MyGameMgr.LAYER_FRIENDLY;
			effectLayerList.addLayer(MyGameMgr.LAYER_ENEMY);
			
			if (aidPlayerInCombat)
			{
				if (m_actor.inventory.hasItemType(ItemDef.ItemType.WEAPON_RANGE))
				{
					m_actor.asNpc().equipRanged();
				}
				else
				{
					m_actor.asNpc().equipMelee();
				}
				
				m_actor.asNpc().cannotKill = false;
			}
			else
			{
				m_actor.asNpc().cannotKill = true;
			}
			
		}
	}
	
	protected override StateId selectCombatState()
	{
		// A ranged weapon that is carried but not equipped is readied first. The list holds
		// RANGED_ATTACK twice and RETREAT once, and Random.Range with int arguments excludes the
		// upper bound, so shooting has a 2 in 3 chance.
		if (m_actor.inventory.hasItemType(ItemDef.ItemType.WEAPON_RANGE))
		{
			if (!m_actor.hasRangedWeaponEquipped())
			{
				return StateId.READY_RANGED;
			}
			
			listStateIds.Clear();
			listStateIds.Add(StateId.RANGED_ATTACK);
			listStateIds.Add(StateId.RANGED_ATTACK);
			listStateIds.Add(StateId.RETREAT);

			return listStateIds[Random.Range(0, listStateIds.Count)];
		}
		
		return StateId.RETREAT;
	}

	protected IEnumerator shootGun()
	{
		// The int overload excludes the upper bound, so the companion fires 2 or 3 shots.
		int numAttacks = Random.Range(2, 4);
		
		m_actor.moveStateBase = Actor.MoveState.IDLE;
		actorController.seekPos = m_actor.myTransform.position;
		
		while (numAttacks > 0)
		{			
			faceTarget(targetEnemy);
			if (m_actor.timerAttack.isReady())
			{
				// Fires the weapon directly and records the attack time so the attack timer starts
				// again before the next shot.
				m_actor.currentWeapon.onRelease();
				m_actor.recordAttackTime();
				--numAttacks;
			}
			
			yield return null;
		}
		
		// After the volley, waits attackInterval seconds, summing frame times, while it keeps
		// turning toward the target.
		float timeElapsed = 0.0f;
		while (timeElapsed < m_actor.asNpc().attackInterval)
		{
			timeElapsed += Time.deltaTime;
			
			// onUpdate may clear targetEnemy during the wait, so facing is skipped once no target
			// remains.
			if (targetEnemy != null)
			{
				faceTarget(targetEnemy);
			}
			
			yield return null;
		}
		
		readyState();
	}

	public override void onUpdate()
	{
		if (!m_actor.isDead())
		{
			targetEnemy = updateEnemyTarget();
			
			// Only starts a combat state when not already in combat, so the state in progress is
			// not restarted on every tick.
			if (targetEnemy != null && !m_actor.isInCombat())
			{
				readyState(selectCombatState());
			}
		}
		
		processStates();
	}
	
	protected override GameActor findEnemyInRange(float range)
	{
		if (!aidPlayerInCombat)
		{
			return null;
		}
		
		if (GameActorPlayer.instance.isInCombat() || searchForEnemies)
		{
			if (GameActorPlayer.instance.isInRangePosition(m_actor.myTransform.position, playerNearRange))
			{
				return findClosestLivingActor(MyGameMgr.LAYER_ENEMY, range);
			}
		}

		return null;
	}
	
	/// <summary>
	/// A dead target sends the companion to the default state without resetting the spine angle;
	/// only a missing target resets it.
	/// </summary>
	public override StateId getNextState()
	{
		targetEnemy = updateEnemyTarget();
		
		if (targetEnemy != null)
		{
			if (!targetEnemy.isDead())
			{
				return selectCombatState();	
			}
		}
		else
		{
			m_actor.getModel().setTargetSpineAngle(0.0f);
		}
		return defaultStateId;
	}
	
	
	/// <summary>
	/// Unlike the hostile managers, this has no cutscene check: a living target within
	/// maxEnemyRange is kept, and otherwise a new search runs.
	/// </summary>
	protected GameActor updateEnemyTarget()
	{
		if (targetEnemy != null)
		{
			if (targetEnemy.isDead())
			{
				return null;
			}
				
			if (m_actor.isInRangePosition(targetEnemy.myTransform.position, maxEnemyRange))
			{
				return targetEnemy;
			}
			return null;
		}
	
		return findEnemyInRange(maxEnemyRange);
	}
	
	/// <summary>
	/// Greets when activated outside combat, unless the player is sneaking.
	/// </summary>
	public void onActivate()
	{
		if (!m_actor.isInCombat())
		{
			if (!GameActorPlayer.instance.isSneaking)
			{
				readyState(ActorState.StateId.GREET);
			}
		}
	}

}
