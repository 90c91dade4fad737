/*
 * Runs a city guard that arrests a criminal player outside the jail cell and releases a
 * non-criminal player locked inside it. Each update, a combat target takes priority. Otherwise,
 * outside cut scenes, the player's criminal status, sneaking, distance and cell membership decide
 * whether to ready the arrest state (CUSTOM_ACTION1) or open the cell and greet. processStates
 * then runs the active routine.
 */
using UnityEngine;
using System.Collections;

public class ActorJailerStateMgr : ActorCityGuardStateMgr {

	/// <summary>
	/// Found by name in Awake, and its Collider bounds define the cell.
	/// </summary>
	GameObject objCellArea;
	
	void Awake() {
		GameMgr.registerGameBehaviour ( this, 0.25f);
		m_actor = gameObject.GetComponent<GameActor>();
		actorController = gameObject.GetComponent<ActorController>();
		cc = gameObject.GetComponent<CharacterController>();
		objCellArea = GameObject.Find("_LocJail");
	}
	
	//update our state routines, and check for enemies in range
	public override void onUpdate () {
		if ( m_actor.isDead() == false) {
			targetEnemy = updateEnemyTarget();
			if ( targetEnemy != null) {
				readyState( selectCombatState() );
			} else {
				if ( CutScene.cutSceneIsRunning == false) {
					if ( GameActorPlayer.instance.isCriminal() && GameActorPlayer.instance.isSneaking == false) {
						//catch player
						if ( objCellArea.GetComponent<Collider>().bounds.Contains( GameActorPlayer.instance.myTransform.position) == false && currentStateId != ActorState.StateId.CUSTOM_ACTION1) {
							// Within 5 units the player is caught from any direction. Between 5
							// and 10 units they must also be in front, at a 0.0 view threshold.
							if ( GameActorPlayer.instance.isInRangePosition(m_actor.myTransform.position, 5.0f)) {
								readyState( ActorState.StateId.CUSTOM_ACTION1 );
							} else if ( GameActorPlayer.instance.isInRangePosition(m_actor.myTransform.position, 10.0f) &&
										m_actor.isPositionInView( GameActorPlayer.instance.myTransform.position, 0.0f)) {
								//is in cone view
								readyState( ActorState.StateId.CUSTOM_ACTION1 );
							}
						}
					} else if ( GameActorPlayer.instance.isCriminal() == false && GameActorPlayer.instance.isInRangePosition(m_actor.myTransform.position, 8.0f)) {
						// Release needs a non-criminal player within 8 units, standing in the cell
						// while it is locked.
						if ( objCellArea.GetComponent<Collider>().bounds.Contains( GameActorPlayer.instance.myTransform.position) && Jail.instance.cellLock.isLocked()) {
							//unlock jail
							Jail.instance.onReleaseJail();
							readyState (ActorState.StateId.GREET);
						}
					}
				}
			}
		}
		processStates();
	}
	
	/// <summary>
	/// Outside combat, interacting while sneaking starts a pickpocket instead of a greeting.
	/// </summary>
	public override void onActivate() {
		if ( m_actor.isInCombat() == false) {
			if ( GameActorPlayer.instance.isSneaking) {
				GameActorPlayer.instance.startPickpocket(m_actor);
			} else {
				readyState( ActorState.StateId.GREET);
			}
		}
	}
	
	/// <summary>
	/// Does nothing if a cut scene is already running. Otherwise it pins the guard, takes 50
	/// reputation and starts the arrest scene. It calls no readyState.
	/// </summary>
	IEnumerator customAction1() {
		//start cut scene
		if ( CutScene.cutSceneIsRunning == false) {
			actorController.seekPos = m_actor.transform.position;
			GameActorPlayer.instance.modifyReputation( -50);
			CutSceneArrest.instance.initArrest(m_actor.asNpc() );
			yield return null;
		}
	}
}
