/*
 * Base enemy brain for melee NPCs. Awake registers it with GameMgr and caches its actor,
 * controller and character controller; onUpdate then runs processStates. getNextState refreshes
 * the target on each decision: with one, it alerts nearby allies and asks selectCombatState, and
 * without one it returns defaultStateId. Hits and help calls go through attackGameActor, which
 * sets the target and readies a combat state at once. Subclasses override onGameInit,
 * selectCombatState and findEnemyInRange.
 */
using UnityEngine;

public class ActorMeleeEnemyStateMgr : ActorStateMgr {
	public MeleeStateInfo meleeStateInfo;
	public float aggroRange = 30.0f;
	public float callHelpRange = 8.0f;	

	void Awake() {
		GameMgr.registerGameBehaviour(this, 0.25f);
		m_actor = GetComponent<GameActor>();
		actorController = GetComponent<ActorController>();
		cc = GetComponent<CharacterController>();
	}
	
	#region GameBehaviour interface
	public override void onGameInit(InitLevel level) {
		if (level == InitLevel.THREE) {
			initStateRoutines();
			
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
			homePos = transform.position;

			readyState(currentStateId);

			gameObject.layer = MyGameMgr.LAYER_ENEMY;
		
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
            effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			m_actor.asNpc().equipMelee();
		}
	}

    public override void onUpdate() {
        processStates();
    }
	#endregion

	#region GameActor related
	public override void onCallForHelp(GameActorNpc srcActorNpc) {
		// Allies farther than callHelpRange ignore the call. If the player is sneaking, the ally
		// only moves to a point 3 units from the caller instead of attacking.
		if (Vector3.Distance(srcActorNpc.myTransform.position, m_actor.myTransform.position) > callHelpRange) {
			return;
		}
		if (!GameActorPlayer.instance.isSneaking) {
			attackGameActor(GameActorPlayer.instance);
		} else {
			actorController.seekPos = getPosFromTarget(srcActorNpc, 3);
		}
	}
	
	public override void callForHelp() {
		foreach (GameActorNpc actor in GameActorNpc.listAllNpc) {
			//dont call for help from animals
			//dont call for help from dead guys
			//dont call for help from different levels
			if ((actor.gameObject.active)
                && (actor.gameObject.layer == m_actor.gameObject.layer) 
                && (!actor.isDead())
                && (actor != m_actor))
            {
				// Each matching NPC then applies its own distance check in onCallForHelp.
				actor.getStateMgr().onCallForHelp(m_actor.asNpc());
			}
		}
	}
	#endregion

	#region Enemy Calls
	protected override bool isEnemyNearby() {
		if (CutScene.cutSceneIsRunning) {
			return false;
		}
		// This local shadows the field, so the check reports whether an enemy is present without
		// changing the stored target.
		GameActor targetEnemy = findEnemyInRange(aggroRange);
		if (targetEnemy) {
			return true;
		}
		return false;
	}
	
	public override ActorState.StateId getNextState() {
		targetEnemy = updateEnemyTarget();
		if (targetEnemy != null) {
			// Allies are alerted on every decision that has a target, not only when combat starts.
			callForHelp();
			return selectCombatState();
		}
		return defaultStateId;
	}
	
	public override void onHit(GameActor actorSource, int damage) {
		if (m_actor.isDead()) {
			return;	
		}
		if (actorSource == null) {
			//if no actor targeted for immediate attack, well then there's not much we can do about it now
			return;
		}
		
		// Only an actor with no target turns on its attacker; one already fighting keeps its
		// target but still alerts its allies.
		if (targetEnemy == null) {
			print("hit by actor: " + actorSource.name);
			attackGameActor(actorSource);
		}
		callForHelp();
	}
	
	public override void attackGameActor(GameActor actor) {
		targetEnemy = actor;
		// The switch happens at once through readyState rather than waiting for the next
		// getNextState.
		readyState(selectCombatState());
	}
	#endregion
	
	protected virtual GameActor updateEnemyTarget() {
		if (CutScene.cutSceneIsRunning) {
			return null;
		}
		// A living target is kept while it is within 140 units, regardless of aggroRange;
		// otherwise it is dropped, and the next call searches again.
		if (targetEnemy != null) {
			if (targetEnemy.isDead()) {
				return null;
			}
			if (m_actor.isInRangePosition(targetEnemy.myTransform.position, 140.0f)) {
				return targetEnemy;	
			}
			return null;
		} else {
			return findEnemyInRange(aggroRange);
		}
	}
	
	protected override GameActor findEnemyInRange(float range) {
		if (m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range)) {
			if (GameActorPlayer.instance.isDead()) {
				return null;
			}
			if (GameActorPlayer.instance.isSneaking) {
				return null;
			}
			// Without a clear raycast, the player is still noticed inside a third of the range:
			// with aggroRange 30, that is within 9.9 units.
			if (!m_actor.isInViewWithRaycast(GameActorPlayer.instance, range)) {
				if (m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range * 0.33f)) {
					return GameActorPlayer.instance;
				}
				return null;
			}
			return GameActorPlayer.instance;
		} else {
			return null;
		}
	}

    public void onActivate() {
        print("activated ActorEnemyStateMgr: " + gameObject.name);
    }
}
