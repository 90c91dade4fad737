/*
 * Runs a town guard on the friendly layer that helps the player in fights and arrests a criminal
 * player. On each onUpdate, before processStates advances the current state, it refreshes the
 * target and enters a combat state if one exists. Otherwise, outside cutscenes, a non-sneaking
 * criminal player within 4 units triggers the arrest routine, and one within 20 units starts a
 * JOURNEY toward the player with an optional shout. Targets come only from the player's own
 * current target, and only when aidPlayerInCombat is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorCityGuardStateMgr : ActorStateMgr
{
	public bool aidPlayerInCombat;
	public AudioClip clipStopThief;
	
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
			dictStateRoutine.Add(StateId.CUSTOM_ACTION1, new ActorState("customAction1"));
			
			actorController.seekPos = m_actor.myTransform.position;

			homePos = this.transform.position;
			
			readyState(currentStateId);
			
			this.gameObject.layer = MyGameMgr.LAYER_FRIENDLY;
			effectLayerList.addLayer(MyGameMgr.LAYER_ENEMY);
			
			// The weapon is chosen by inventory: a ranged weapon in the bag is equipped, otherwise
			// melee.
			if (m_actor.inventory.hasItemType(ItemDef.ItemType.WEAPON_RANGE))
			{
				m_actor.asNpc().equipRanged();
			}
			else
			{
				m_actor.asNpc().equipMelee();
			}
		}
	}
	
	public override void onUpdate()
	{
		if (!m_actor.isDead())
		{
			targetEnemy = updateEnemyTarget();
			
			if (targetEnemy != null)
			{
				readyState(selectCombatState());
			}
			else if (!CutScene.cutSceneIsRunning && GameActorPlayer.instance.isCriminal() && !GameActorPlayer.instance.isSneaking)
			{
				if (GameActorPlayer.instance.isInRangePosition(m_actor.myTransform.position, 4.0f))
				{
					// Keeps the arrest from being started again on every update while the player
					// stays within 4 units.
					if (currentStateId != StateId.CUSTOM_ACTION1)
					{
						readyState(StateId.CUSTOM_ACTION1);
					}
				}
				else if (GameActorPlayer.instance.isInRangePosition(m_actor.myTransform.position, 20.0f) && currentStateId != ActorState.StateId.JOURNEY)
				{
					if (clipStopThief != null)
					{
						GetComponent<AudioSource>().clip = clipStopThief;
						GetComponent<AudioSource>().Play();
					}
					
					ActorStateDataSimple stateData = new ActorStateDataSimple();
					stateData.sData = "Player";
					stateData.fData = 1.0f;
					setStateData(ActorState.StateId.JOURNEY, stateData);
					readyState(ActorState.StateId.JOURNEY);
				}
			}
		}
		
		processStates();
	}
	
	/// <summary>
	/// The distance checked is a fixed 10 units between guard and player, not the range passed in;
	/// the guard takes on whatever living actor the player is currently targeting.
	/// </summary>
	protected override GameActor findEnemyInRange(float range)
	{
		if (!aidPlayerInCombat)
		{
			return null;
		}
		
		if (GameActorPlayer.instance.isInCombat())
		{
			if (GameActorPlayer.instance.isInRangePosition(m_actor.myTransform.position, 10.0f))
			{
				if (GameActorPlayer.instance.actorTarget != null && !GameActorPlayer.instance.actorTarget.isDead())
				return GameActorPlayer.instance.actorTarget;
			}
		}
		
		return null;
	}
	
	public override StateId getNextState()
	{
		targetEnemy = updateEnemyTarget();
		
		if (targetEnemy != null && !targetEnemy.isDead())
		{
			return selectCombatState();	
		}
		
		return defaultStateId;
	}
	
	/// <summary>
	/// Keeps a living target within 20 units and otherwise searches again; unlike the hostile
	/// managers, this has no cutscene check.
	/// </summary>
	protected GameActor updateEnemyTarget()
	{
		if (targetEnemy != null)
		{
			if (targetEnemy.isDead())
			{
				return null;
			}
				
			if (m_actor.isInRangePosition(targetEnemy.myTransform.position, 20.0f))
			{
				return targetEnemy;
			}
				return null;
		}
		
		return findEnemyInRange(20.0f);
	}
	
	/// <summary>
	/// When not in combat, activation by a sneaking player starts a pickpocket on this guard;
	/// otherwise the guard greets.
	/// </summary>
	public virtual void onActivate()
	{	
		if (!m_actor.isInCombat())
		{
			if (GameActorPlayer.instance.isSneaking)
			{
				GameActorPlayer.instance.startPickpocket(m_actor);
			}
			else
			{
				readyState(ActorState.StateId.GREET);
			}
		}
	}
	
	// guard will arrest the player.
	IEnumerator customAction1()
	{
		// Outside a cutscene, the guard stops where it stands and hands the arrest to
		// CutSceneArrest, passing itself as the arresting NPC.
		if (!CutScene.cutSceneIsRunning)
		{
			actorController.seekPos = transform.position;

			CutSceneArrest.instance.initArrest(m_actor.asNpc());

			yield return null;
		}
	}
}
