/*
 * Runs a melee guard that takes the player as its target by distance and line of sight, and
 * rallies nearby same-layer NPCs. getNextState refreshes the target, calls for help and then
 * chooses a combat state; with no target it returns defaultStateId. Getting hit, or a help call
 * from an NPC within callHelpRange, goes through attackGameActor, which stores the target and
 * readies the selected combat state. Up close the guard draws a weighted melee attack. At any
 * greater distance it runs charge, which sprints in with particle effects and makes one attack.
 */
using UnityEngine;
using System.Collections;

public class ActorGuardianStateMgr : ActorStateMgr {

	public MeleeStateInfo meleeStateInfo;	
	/// <summary>
	/// Detection radius used when there is no current target; a target already held is kept out to
	/// 140 units.
	/// </summary>
	public float aggroRange = 30.0f;
	/// <summary>
	/// Largest distance between a caller and this guard at which a help call is answered.
	/// </summary>
	public float callHelpRange = 8.0f;

	void Awake() {
		// Components are cached here, so onGameInit and the routines assume GameActor,
		// ActorController and CharacterController sit on the same object.
		GameMgr.registerGameBehaviour ( this, 0.25f);
		m_actor = gameObject.GetComponent<GameActor>();
		actorController = gameObject.GetComponent<ActorController>();
		cc = gameObject.GetComponent<CharacterController>();
	}

	
	//init the guy
	public override void onGameInit(InitLevel level) {
		if ( level == InitLevel.THREE) {
			initStateRoutines();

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

			// Add throws if CHARGE is already registered by initStateRoutines.
			dictStateRoutine.Add(ActorState.StateId.CHARGE, new ActorState("charge") );

			actorController.seekPos = m_actor.myTransform.position;
			homePos = transform.position;
			// readyState(currentStateId) starts whichever state id is current at init, rather than
			// a fresh default.
			readyState (currentStateId);
			
			//collision layers
			gameObject.layer = MyGameMgr.LAYER_ENEMY;
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
			effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			m_actor.asNpc().equipMelee();
		}
	}
	
	
	//select among several melee attacks
	protected override ActorState.StateId selectCombatState() {
		if ( m_actor.isInRangePosition( targetEnemy.myTransform.position, preferredAttackRange)) {
			//select combat stuff
			if ( combatStateWeightInfoMgr != null) {
				selectedStateWeightInfo = null;
				// Up to 50 weighted draws are made. A draw is accepted only if it is non-null and
				// enough time has passed since that state was last entered. For example,
				// CIRCLE_LEFT entered 1 second ago with a 3 second minimum is rejected and drawn
				// again. Every weighted state id must be in dictStateRoutine or the lookup throws.
				// If all draws fail, LUNGE is used.
				for ( int tryCt = 0; tryCt < 50; tryCt++) {
					selectedStateWeightInfo = combatStateWeightInfoMgr.generate();
					if ( selectedStateWeightInfo != null && selectedStateWeightInfo.verifyInterval(dictStateRoutine[selectedStateWeightInfo.stateId].timeLastEnter)) {
						return selectedStateWeightInfo.stateId;
					}
				}
			}
			return ActorState.StateId.LUNGE;
		}
		// Both this branch and the fallthrough return CHARGE, so any target beyond
		// preferredAttackRange gets a charge.
		if ( m_actor.isInRangePosition( targetEnemy.myTransform.position, preferredAttackRange*2.0f)) {
			return ActorState.StateId.CHARGE;
		}
		return ActorState.StateId.CHARGE;
	}



	//########################################################
	//State Routines
	//########################################################
	
	
	protected IEnumerator charge() {
		// A charge ends after exactly one successful attack.
		int numAttacks = 1;
		GameUtil.enableAllParticleEffects(m_actor.getModel().gameObject);
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		if ( isAttackPos() == false) {
			//move closer
			m_actor.moveSpeedScale = 3.0f;
			actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange);
			setTimeout (5.0f);
			while ( isAtSeekPosOrAttackPos() == false && isTimeout() == false) {
				// The destination is recomputed every frame because the target keeps moving.
				actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange);
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				yield return null;
			}
		}
		m_actor.moveSpeedScale = 1.0f;
		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		GameUtil.disableAllParticleEffects(m_actor.getModel().gameObject);
		
		// After the approach the guard keeps facing the target and waits until the attack timer is
		// ready. numAttacks only drops when an attack fires, so the routine never leaves without
		// attacking.
		while ( numAttacks > 0) {
			actorController.seekPos = m_actor.myTransform.position;
			if ( actorController.isAtSeekPos()) {
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			} else {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			}
			faceTarget(targetEnemy);
			if ( m_actor.timerAttack.isReady()) {
				m_actor.onAttack();
				numAttacks--;
			}
			yield return null;
		}
		
		//do next state
		readyState();
	}
	

	//update our state routines, and check for enemies in range
	public override void onUpdate () {
        processStates();
	}


	//respond to someone calling for help
	public override void onCallForHelp ( GameActorNpc srcActorNpc) {
		// Calls from farther than callHelpRange are ignored entirely.
		if ( Vector3.Distance( srcActorNpc.myTransform.position, m_actor.myTransform.position) > callHelpRange) {
			return;
		}
		// A sneaking player is not attacked. The guard only walks to a point 3 units from the
		// caller.
		if ( GameActorPlayer.instance.isSneaking == false) {
			attackGameActor( GameActorPlayer.instance );
		} else {
			actorController.seekPos = getPosFromTarget(srcActorNpc, 3.0f);
		}
	}

	//call for help
	public override void callForHelp() {
		// Only active, living NPCs on the same layer, other than this one, are notified. Each of
		// those runs its own onCallForHelp distance check.
		foreach ( GameActorNpc actorNpc in GameActorNpc.listAllNpc) {
			if ( actorNpc.gameObject.active == true &&
				 actorNpc.gameObject.layer == m_actor.gameObject.layer &&
				 actorNpc.isDead() == false &&
				 actorNpc != m_actor) {	
				actorNpc.getStateMgr().onCallForHelp(m_actor.asNpc() );		
			}
		}
	}

	override protected bool isEnemyNearby() {
		// No enemy counts as nearby while a cut scene runs.
		if ( CutScene.cutSceneIsRunning == true) {
			return false;
		}
		if (findEnemyInRange( aggroRange)) {
			return true;
		}
		return false;			
	}
	
	public override ActorState.StateId getNextState() {
		// Each time a target is found, a help call goes out before the state is chosen, so allies
		// are re-notified on every state change in combat.
		targetEnemy = updateEnemyTarget();
		if ( targetEnemy != null) {
			callForHelp();
			return selectCombatState();
		}
		//return the default state id instead
		return defaultStateId;
	}
	
	/// <summary>
	/// Dead guards and hits without a source are ignored. The attacker is adopted only when there
	/// is no current target, but allies are called either way.
	/// </summary>
	public override void onHit(GameActor actorSource, int damage) {

        if (m_actor.isDead())
        {
			return;
		}
        if (actorSource == null)
        {
			return;
		}
        if (targetEnemy == null)
        {
			UnityEngine.MonoBehaviour.print("hit by actor: " + actorSource.name);
			attackGameActor(actorSource);
		}

        callForHelp();
	}
	
	//attack the target npc or player
	public override void attackGameActor( GameActor actor) {
		targetEnemy = actor;
		readyState( selectCombatState());
	}
	
	/// <summary>
	/// An existing target is kept while alive and within 140 units. Otherwise null is returned, and
	/// the next call, with targetEnemy cleared by getNextState, searches again within aggroRange.
	/// </summary>
	protected virtual GameActor updateEnemyTarget() {
		if ( CutScene.cutSceneIsRunning == true) {
			return null;
		}
		if ( targetEnemy != null)
        {
			//check if we are disabled
			if ( targetEnemy.isDead() == true) {
				return null;
			}
			if ( m_actor.isInRangePosition( targetEnemy.myTransform.position, 140.0f)) {
				return targetEnemy;
			} else {
				return null;
			}
		}
		return findEnemyInRange( aggroRange);
	}
	
	/// <summary>
	/// Only the player is ever considered. A dead or sneaking player is not found. When line of
	/// sight is blocked, the player still counts within half the range: with range 30, the player
	/// is found at 12 units behind a wall but not at 20.
	/// </summary>
	protected override GameActor findEnemyInRange( float range) {
		if ( m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range)) {
			if ( GameActorPlayer.instance.isDead()) {
				return null;
			} 	
			if ( GameActorPlayer.instance.isSneaking) {
				return null;
			}
			//can see?
			if ( m_actor.isInViewWithRaycast( GameActorPlayer.instance, range) == false) {
				if ( m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range* 0.5f)) {
					//somethig blocking view, but still within half range
					return GameActorPlayer.instance;
				} 		
				return null;
			}
			return GameActorPlayer.instance;
		}
		return null;
	}	
	
	public void onActivate() {
		UnityEngine.MonoBehaviour.print ("activated ActorEnemyStateMgr: " + gameObject.name);
	}

}
