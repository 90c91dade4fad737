/*
 * Drives a boss that alternates ground melee with flight. selectCombatState sends it into the
 * ascend routine whenever more than 10 seconds have passed since the last ascent or it is below a
 * marker object's height; ascend chains into descend, and descend returns to normal combat
 * selection. In onHit, player hits made without the Ravensword are offset, so only that weapon
 * lowers the boss's health. The height marker is found by name at level THREE init and is the
 * reference height for the climb and the dive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorDemonLordStateMgr : ActorMeleeEnemyStateMgr
{
	/// <summary>
	/// Found by name at init; if no object with that name exists, GameObject.Find returns null and
	/// reading .transform throws, so the scene must contain it.
	/// </summary>
	protected Transform tBaseHeight;
	
	public float swoopMinRange = 10.0f;
	public float swoopMaxRange = 25.0f;
	public float swoopMinHeightOffset = 5.0f;
	public float swoopMaxHeightOffset = 8.0f;
	public float swoopResetRange = 5.0f;
	
	/// <summary>
	/// Starts at 0, so the first combat selection after more than 10 seconds of play chooses
	/// ascend.
	/// </summary>
	protected float timeLastAscend;
	
	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.THREE)
		{
			tBaseHeight = GameObject.Find("_tDemonBaseHeight").transform;
			
			initStateRoutines();
			
			// add an additional state routine
			dictStateRoutine.Add(StateId.CUSTOM_ACTION1, new ActorState("ascend"));
			dictStateRoutine.Add(StateId.CUSTOM_ACTION2, new ActorState("descend"));
			dictStateRoutine.Add(StateId.CUSTOM_ATTACK1, new ActorState("fireball"));
			
			actorController.seekPos = m_actor.myTransform.position;
			
			StateWeightInfo sw = null;
			
			// As with the other melee enemies, the dodge weight is halved between the two circling
			// directions, which share one minimum interval.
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
			
			this.gameObject.layer = MyGameMgr.LAYER_ENEMY;
			effectLayerList.addLayer(MyGameMgr.LAYER_PLAYER);
			effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);
			
			m_actor.asNpc().equipMelee();
		}
	}
	
	/// <summary>
	/// The hit's magnitude is passed back as a positive change, for example 12 for damage of 12 or
	/// -12, offsetting a player hit made without the Ravensword.
	/// </summary>
	public override void onHit(GameActor actorSource, int damage)
	{
		// only the Ravensword can do damage
		if (actorSource != null && actorSource.isPlayer() && !actorSource.asPlayer().hasRavenswordEquipped())
		{
			m_actor.applyHealthChange(Mathf.Abs(damage), null);
		}
		
		if (m_actor.isDead())
			return;
		
		if (actorSource == null)
			return;
		
		if (targetEnemy == null)
		{
			print ("hit by actor: " + actorSource.name);
			attackGameActor(actorSource);
		}
	}
	
	
	/// <summary>
	/// Records the ascent time so the next forced ascent comes more than 10 seconds later;
	/// otherwise the inherited melee choice applies.
	/// </summary>
	protected override StateId selectCombatState()
	{
		// ascend periodically or when below the base height
		if (Time.time - timeLastAscend > 10.0f || m_actor.myTransform.position.y < tBaseHeight.position.y)
		{
			timeLastAscend = Time.time;
			return StateId.CUSTOM_ACTION1; // ascend
		}
		
		return base.selectCombatState();
	}
	
	/// <summary>
	/// Lifts the boss with gravity 1 and moveY 3, switches it to the ranged weapon and the flying
	/// move set, and plays the attack sound; then it climbs for up to 4 seconds, clears the
	/// vertical motion, attacks at most once, and moves on to descend.
	/// </summary>
	protected IEnumerator ascend()
	{
		print ("Starting ascend");
		
		m_actor.gravity = 1.0f;
		m_actor.moveY = 3.0f;
		
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		
		m_actor.asNpc().equipRanged();
		m_actor.getModel().setCurrentAnimMoveGroup("MoveFly");
		
		SoundPoolMgr.instance.getSoundPoolCombatSource(m_actor.getModel().combatSourcePoolId).playPoolClip(gameObject, SoundPoolCombatSource.EventId.ATTACK);
		
		
		actorController.seekPos = m_actor.myTransform.position;
		// Keeps x and z, so the climb goes straight up to 5 units above the marker.
		actorController.seekPos.y = tBaseHeight.position.y + 5.0f;
		
		setTimeout(4.0f);
		
		while (!isAtSeekPosWithHeight() && !isTimeout())
		{
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			faceTarget(targetEnemy);
			
			yield return null;
		}
		
		m_actor.gravity = 0.0f;
		m_actor.moveY = 0.0f;
	
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		
		// have at it
		if (m_actor.timerAttack.isReady() && !CutScene.cutSceneIsRunning)
		{
			m_actor.onAttack();
		}
		
		readyState(ActorState.StateId.CUSTOM_ACTION2);
	}
	
	/// <summary>
	/// Dives toward a point 3 units from the target. The dive ends when that point is reached,
	/// after 10 seconds, on touching ground, or on dropping to the marker height or lower; the boss
	/// then returns to melee, and if it ends strictly below the marker, the next selection is
	/// ascend again.
	/// </summary>
	protected IEnumerator descend()
	{
		print ("Starting descend");
		
		m_actor.gravity = -1.0f;
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
		actorController.seekPos = getPosFromTarget(targetEnemy, 3.0f);
		
		setTimeout(10.0f);
		
		while (!isAtSeekPosWithHeight() && !isTimeout() && !m_actor.getCharacterController().isGrounded && tBaseHeight.position.y < m_actor.myTransform.position.y)
		{
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			faceTarget(targetEnemy);
			yield return null;
		}
		
		m_actor.asNpc().equipMelee();
		m_actor.getModel().setCurrentAnimMoveGroup("MoveDefault");
		
		readyState(selectCombatState());
	}
	
	/// <summary>
	/// Uses the full 3D distance with a 0.1-unit tolerance, so height has to match as well as
	/// ground position.
	/// </summary>
	protected override bool isAtSeekPosWithHeight()
	{	
		if (Vector3.Distance(actorController.seekPos, m_actor.myTransform.position) < 0.1f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// No line-of-sight test: any living, non-sneaking player within range becomes the target.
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
			
			return GameActorPlayer.instance;
		}
		return null;
	}
}
