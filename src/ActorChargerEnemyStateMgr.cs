/*
 * Drives a melee enemy that, once it has a target, repeats a fixed close-melee, lunge, retreat
 * cycle. The state machine calls getNextState, which refreshes the target through
 * updateEnemyTarget and findEnemyInRange, alerts allies on the same layer through callForHelp, and
 * takes the next state from the myAction counter. The lunge and retreat coroutines registered at
 * init take over those state ids and hand control back with readyState when they finish.
 * onGameInit at level THREE relies on the actor, controller and character controller that Awake
 * has already cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorChargerEnemyStateMgr : ActorStateMgr
{
	/// <summary>
	/// Radius findEnemyInRange searches when no target is held; once a target exists,
	/// updateEnemyTarget keeps it out to a fixed 140 units instead.
	/// </summary>
	public float aggroRange = 60.0f;
	/// <summary>
	/// Measured from the caller, so an ally answers only if the NPC calling for help is within this
	/// distance of it.
	/// </summary>
	public float callHelpRange = 20.0f;
	
	/// <summary>
	/// Also the radius of the random scatter used by generateRetreatPos, so a retreat point can
	/// land anywhere up to this far from the target.
	/// </summary>
	public float chargeRange = 25.0f;
	public MeleeStateInfo meleeStateInfo;
	
	/// <summary>
	/// Steps 0 → 1 → 2 → 0 in selectCombatState; any other value yields LUNGE without advancing.
	/// </summary>
	protected int myAction; // for choosing next state
	
	protected Vector3 lastPos;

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
			// initStateRoutines has to run before the dictionary is touched; LUNGE and RETREAT are
			// assigned by index, so they replace whatever was registered for those ids.
			initStateRoutines();
			
			// add an additional state routine
			dictStateRoutine.Add(StateId.CHARGE, new ActorState("myCharge"));
			dictStateRoutine[StateId.LUNGE] = new ActorState("myLunge");
			dictStateRoutine[StateId.RETREAT] = new ActorState("myRetreat");
			
			actorController.seekPos = m_actor.myTransform.position;
			
			StateWeightInfo sw = null;
			
			// The dodge weight is split in half between circling left and right, so dodging as a
			// whole keeps its configured share, and both sides share the same minimum interval.
			combatStateWeightInfoMgr = new StateWeightInfoMgr();
			combatStateWeightInfoMgr.addInfo(new StateWeightInfo(StateId.LUNGE, meleeStateInfo.lungeWeight));
			combatStateWeightInfoMgr.addInfo(new StateWeightInfo(StateId.FLURRY, meleeStateInfo.flurryWeight));
			combatStateWeightInfoMgr.addInfo(new StateWeightInfo(StateId.DEFEND, meleeStateInfo.defendWeight));
			
			sw = new StateWeightInfo(StateId.CIRCLE_LEFT, meleeStateInfo.dodgeWeight / 2);
			sw.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo(sw);
			
			sw = new StateWeightInfo(StateId.CIRCLE_RIGHT, meleeStateInfo.dodgeWeight / 2);
			sw.minStateInterval = meleeStateInfo.dodgeMinInterval;
			combatStateWeightInfoMgr.addInfo(sw);
			
			actorController.seekPos = m_actor.myTransform.position;
	
			homePos = this.transform.position;
			
			readyState(currentStateId);
			
			// callForHelp matches allies by layer, so every actor put on this layer answers the
			// others' calls.
			this.gameObject.layer = MyGameMgr.LAYER_ENEMY;
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
			effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			
			m_actor.asNpc().equipMelee();
		}
	}

	public override void onUpdate()
	{
		processStates();
	}
	
	// custom state - special attack
	protected IEnumerator myLunge()
	{
		int numAttacks = 1;

		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		
		// turn in place
		int i = 0;
		// Ten frames are spent only turning toward the target before the attack loop starts.
		while (i < 10)
		{
			faceTarget(targetEnemy);
			yield return null;
			++i;
		}
		
		// Each frame pins seekPos to the current position so the actor holds its ground; the loop
		// waits until the attack timer is ready, spends the single attack, then exits.
		while (numAttacks > 0)
		{
			// maintain current position.
			actorController.seekPos = m_actor.myTransform.position;
			
			if (actorController.isAtSeekPos())
			{
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			}
			else
			{
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			}
			
			faceTarget(targetEnemy);
			
			if (m_actor.timerAttack.isReady())
			{
				m_actor.onAttack();
				--numAttacks;
			}
			
			yield return null;
		}
		
		readyState();
	}	
	
	// move to a new position randomly around the player
	protected void generateRetreatPos()
	{
		// Picks a point uniformly inside a flat disc of radius chargeRange centred on the target;
		// for example, insideUnitCircle (0.5, -0.2) with chargeRange 25 gives an offset of (12.5,
		// 0, -5). With no target, the actor just holds its position.
		if (targetEnemy != null)
		{
			Vector2 pos2d = Random.insideUnitCircle * chargeRange;
			Vector3 pos3d = new Vector3(pos2d.x, 0.0f, pos2d.y);
			
			actorController.seekPos = targetEnemy.myTransform.position + pos3d;
		}
		else
		{
			actorController.seekPos = m_actor.myTransform.position;
		}
	}
	
	/// <summary>
	/// Runs toward the retreat point for at most 10 seconds and ends early when the target is lost,
	/// the point is reached, or the character controller reports a side collision, so it does not
	/// keep pushing into an obstacle.
	/// </summary>
	protected IEnumerator myRetreat()
	{
		lastPos = m_actor.myTransform.position;
		
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		generateRetreatPos();
		
		setTimeout(10.0f);
		
		while (!isTimeout())
		{
			// timeout if the target is null
			if (targetEnemy == null)
			{
				// Once forceTimeout is called, the while test fails after the yield, so the
				// coroutine falls through to readyState.
				forceTimeout();
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				
				yield return null;
				continue;
			}
			
			if (actorController.isAtSeekPos())
			{
				m_actor.moveStateBase = Actor.MoveState.IDLE;
				forceTimeout();
				
				yield return null;
				continue;
			}
			
			if ((cc.collisionFlags & CollisionFlags.Sides) != 0)
			{
				forceTimeout();
			}
			
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			yield return null;
		}
		
		readyState();
	}

	/// <summary>
	/// Starting from 0, successive calls return CLOSE_MELEE, LUNGE, RETREAT and then CLOSE_MELEE
	/// again; the counter carries over between targets because nothing here resets it.
	/// </summary>
	protected override StateId selectCombatState()
	{
		if (myAction == 0)
		{
			myAction = 1;
			return StateId.CLOSE_MELEE;
		}
		else if (myAction == 1)
		{
			myAction = 2;
			return StateId.LUNGE;
		}
		else if (myAction == 2)
		{
			myAction = 0;
			return StateId.RETREAT;
		}
		
		return StateId.LUNGE;
	}
	
	/// <summary>
	/// Ignores callers farther than callHelpRange. Otherwise it targets the player directly, or, if
	/// the player is sneaking, only moves to a point 3 units from the caller without taking a
	/// target.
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
			actorController.seekPos = getPosFromTarget(srcActorNpc, 3.0f);
		}
	}
	
	/// <summary>
	/// Each qualifying ally applies its own range check in onCallForHelp. getNextState calls this
	/// whenever a target exists, so allies are alerted again on every state change.
	/// </summary>
	public override void callForHelp()
	{
		foreach (GameActorNpc actorNpc in GameActorNpc.listAllNpc)
		{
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
		
		// A GameActor is a Unity component, so the result is tested for truth: any found actor
		// counts as true.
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
		
		return defaultStateId;
	}

	/// <summary>
	/// Only an actor without a target switches to its attacker; one already engaged keeps its
	/// target, but allies are alerted in both cases.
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
	/// A null result makes getNextState return the default state. A held target is kept while it is
	/// alive and within 140 units, more than twice aggroRange, so a chase continues well past the
	/// distance that starts it; a target that has moved out of range is dropped without searching
	/// again that call.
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
			if (targetEnemy.isDead())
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
	/// Only the player is ever considered. Within range, a dead or sneaking player is ignored, and
	/// a player with no raycast line of sight is still noticed within a third of the range, for
	/// example 19.8 units when aggroRange is 60.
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
	
	public void onActivate()
	{	
		print ("activated ActorEnemyStateMgr: " + gameObject.name);
	}

}
