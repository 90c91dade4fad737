/*
 * Base hostile behaviour: each time the state machine asks getNextState, the target is refreshed,
 * allies on the same layer are alerted, and a combat state is chosen; with no target, the spine
 * angle is reset and the default state is returned. Targets are only ever the player, spotted
 * within aggroRange by sight or at close range without it, and dropped when dead, sneaking, beyond
 * 140 units, or during a cutscene. Hits and help calls push the actor into combat through
 * attackGameActor. onGameInit at level THREE uses the components cached in Awake.
 */
using UnityEngine;

public class ActorEnemyStateMgr : ActorStateMgr
{
	public float aggroRange = 30.0f;
	/// <summary>
	/// Measured between the caller and this actor in onCallForHelp.
	/// </summary>
	public float callHelpRange = 8.0f;
	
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
			
			actorController.seekPos = m_actor.myTransform.position;

			homePos = this.transform.position;
			
			readyState(currentStateId);
			
			this.gameObject.layer = MyGameMgr.LAYER_ENEMY;
			
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
		}
	}

	public override void onUpdate()
	{
		processStates();
	}
	
	
	/// <summary>
	/// Beyond callHelpRange the call is ignored. While the player sneaks, the actor only moves to
	/// preferredAttackRange from the caller instead of taking the player as a target.
	/// </summary>
	public override void onCallForHelp(GameActorNpc srcActorNpc)
	{
		
		if (Vector3.Distance(srcActorNpc.myTransform.position, m_actor.myTransform.position) > callHelpRange)
		{
			return;
		}
		
		if (!GameActorPlayer.instance.isSneaking)
		{
			attackGameActor(GameActorPlayer.instance);
		}
		else
		{
			actorController.seekPos = getPosFromTarget(srcActorNpc, preferredAttackRange);
		}
	}
	
	
	public override void callForHelp()
	{
		foreach (GameActorNpc actorNpc in GameActorNpc.listAllNpc)
		{
			// Skips inactive, dead and other-layer NPCs and the caller itself; each remaining NPC
			// decides for itself in onCallForHelp whether it is close enough.
			if (actorNpc.gameObject.active
				 && (actorNpc.gameObject.layer == m_actor.gameObject.layer)
					&& !actorNpc.isDead()
					&& actorNpc != m_actor)
			{
				actorNpc.getStateMgr().onCallForHelp(m_actor.asNpc());
			}
		}
	}
	
	protected override bool isEnemyNearby()
	{
		if (CutScene.cutSceneIsRunning)
		{
			return false;
		}
		
		if (findEnemyInRange(aggroRange))
		{
			return true;
		}
		
		return false; 
	}
	
	public override StateId getNextState()
	{
		targetEnemy = updateEnemyTarget();
		
		if (targetEnemy != null)
		{
			callForHelp();
			return selectCombatState();	
		}
		
		m_actor.getModel().setTargetSpineAngle(0.0f);
		return defaultStateId;
	}

	/// <summary>
	/// Only an actor without a target switches to its attacker; allies are alerted on every hit
	/// regardless.
	/// </summary>
	public override void onHit(GameActor actorSource, int damage)
	{
		if (m_actor.isDead())
			return;
		
		if (actorSource == null)
			return;
		
		if (targetEnemy == null)
		{
			print ("hit by actor: " + actorSource.name);
			attackGameActor(actorSource);
		}
		
		callForHelp();
	}
	
	public override void attackGameActor(GameActor actor)
	{
		targetEnemy = actor;
		readyState(selectCombatState());
	}

	/// <summary>
	/// Returns null during cutscenes, which sends getNextState to the default state. Beyond 140
	/// units, or once the target dies or sneaks, the target is dropped without a new search on that
	/// call.
	/// </summary>
	protected virtual GameActor updateEnemyTarget()
	{
		// if cutscene is running, dont change targets
		if (CutScene.cutSceneIsRunning)
		{
			return null;
		}
		
		if (targetEnemy != null)
		{
			if (targetEnemy.isDead() || targetEnemy.isSneaking)
			{
				return null;
			}
				
			if (m_actor.isInRangePosition(targetEnemy.myTransform.position, 140.0f))
			{
				return targetEnemy;
			}
				return null;
		}
		
		return findEnemyInRange(aggroRange);
	}

	/// <summary>
	/// With aggroRange 30, a player in range but hidden from the raycast is still noticed within
	/// 9.9 units.
	/// </summary>
	protected override GameActor findEnemyInRange(float range)
	{
		// pick an enemy out of the scene
		if (m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range))
		{
			if (GameActorPlayer.instance.isDead())
			{
				return null;
			}
			
			if (GameActorPlayer.instance.isSneaking)
			{
				return null;
			}
			
			if (!m_actor.isInViewWithRaycast(GameActorPlayer.instance, range)) 
			{
				// in range but not in view, see if it is close.
				if (m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range * 0.33f))
				{
					return GameActorPlayer.instance;
				}
				return null;
			}
		
			return GameActorPlayer.instance;
		}
		
		return null;
	}

}
