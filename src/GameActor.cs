/*
 * Drives a combat character each frame: it moves it, applies gravity, knockback and animation
 * pushes, finds melee hits, applies damage, knockdown, death and ragdoll, keeps health, mana and
 * heat in range, and picks weapons and animation groups from the equipped items. doMovement runs
 * once per frame: it builds moveDir from the movement intent, the speed scale, applied force and
 * animation moves, folds moveY in as vertical velocity, then hands one frame's displacement to the
 * character controller. A melee swing runs through doMeleeAttack, doHitCheck and checkHits into
 * each target's verifyHit and onHit, which route damage through applyHealthChange and
 * setCurrentHealth. Hit, attack and interrupt times are kept newest-first in lists; isInCombat and
 * the interrupt rules read them. The inventory-listener callbacks keep model attachments, the
 * current weapon and the movement animation group in step with the equipment.
 */
using UnityEngine;
using System.Collections;
using MyStructs;
using System.Collections.Generic;

public class GameActor : Actor, InventoryListener {
	
	/// <summary>
	/// addXP stops levelling at this cap, and once level equals it, new XP is dropped.
	/// </summary>
	public static int MAX_LEVEL = 100;
	/// <summary>
	/// Upper clamp for currentHeat and the base of reduceHeat's percentage; reaching it sets the
	/// overheated flag.
	/// </summary>
	public static int MAX_HEAT = 100;

	public static string PROP_CURRENT_HEALTH = "CurrentHealth";
	public static string PROP_CURRENT_MANA = "CurrentMana";
	public static string PROP_CURRENT_HEAT = "CurrentHeat";
	public static string PROP_LEVEL = "Level";
	public static string PROP_XP = "XP";
	public static string PROP_POSITION = "Position";
	public static string PROP_FACING = "Facing";
	public static string PROP_DEAD = "Dead";
	public static string PROP_DEAD_REMOVED = "DeadRemoved";
	
	/// <summary>
	/// setCombatState stores the value and fires leave/enter hooks on change. isInCombat treats
	/// BLOCK and PARRY as combat even with no recent hits, and reload will not restart while
	/// GUN_RELOAD is active.
	/// </summary>
	public enum CombatState {
		NONE = 0,
		UNSHEATHING = 1,
		SHEATHING = 2,
		MELEE_IDLE = 3,
		MELEE = 4,
		MELEE_READY_POWER_ATTACK = 5,
		MELEE_POWER_ATTACK = 6,
		BLOCK = 7,
		BOW_IDLE = 8,
		BOW_AIM = 9,
		BOW_SHOOT = 10,
		CROSSBOW_IDLE = 11,
		CROSSBOW_AIM = 12,
		CROSSBOW_SHOOT = 13,
		GUN_IDLE = 14,
		GUN_AIM = 15,
		GUN_SHOOT = 16,
		GUN_RELOAD = 17,
		MAGIC_IDLE = 18,
		MAGIC_HOLD = 19,
		MAGIC_RELEASE = 20,
		THROW_IDLE = 21,
		THROW_HOLD = 22,
		THROW_RELEASE = 23,
		PARRY = 24,
		SNEAK = 25
	}
	
	/// <summary>
	/// onHit starts with Hit and branches on the value to choose knockdown/block/parry animations
	/// and which sound to play.
	/// </summary>
	public enum HitResult {
		Hit = 0,
		Block = 1,
		Parry = 2,
		Invalid = 3
	}
	
	/// <summary>
	/// Unscaled move speed; calcBaseSpeed multiplies it by an attribute factor to produce speed,
	/// which updateMoveDir uses as the length of the horizontal velocity.
	/// </summary>
	public float baseSpeed = 4;
	public float speed = 4;
	public float accuracyFactor = 1f;
	
	/// <summary>
	/// Velocity for the current frame in units per second until doMovement multiplies it by
	/// deltaTime in place. lastMoveDir keeps the value moveDir holds when doMovement begins, and
	/// startJump reads it as the jump direction.
	/// </summary>
	public Vector3 moveDir = Vector3.zero;
	protected Vector3 lastMoveDir = Vector3.zero;

	/// <summary>
	/// Read by doMovement: an airborne NPC within one second of this time keeps steering along
	/// jumpDir.
	/// </summary>
	public float timeLastJump { get; set; }

	protected Vector3	jumpDir = Vector3.zero;
	/// <summary>
	/// Vertical velocity. Gravity adds to it each airborne frame, jumps and animation moves raise
	/// it, and each grounded frame resets it to -3 so the controller keeps pressing into the ground
	/// and isGrounded stays reliable.
	/// </summary>
	protected float		m_moveY = 0;
	public float moveY { 
		get {
			return m_moveY;
		}
		set {
			m_moveY = value;
		}
	}
	
	/// <summary>
	/// Vertical acceleration in units per second squared, added to moveY each airborne frame and
	/// also used to scale the slope push.
	/// </summary>
	public float gravity = -9.8f;
	public float jumpPower = 4f;
	
	public float timeLastGrounded = 0;
	
	/// <summary>
	/// setCurrentHealth keeps this between 0 and getMaxHealth; reaching 0 marks the actor dead.
	/// </summary>
	public int currentHealth = 100;
	public int currentMana = 100;
	public int level = 1;

	public bool canReceiveForce = true;

	/// <summary>
	/// Starts far in the past so isKnockedDown and the repeat guard in onKnockdown are false at
	/// spawn.
	/// </summary>
	protected float			timeKnockdown = -9999f;
	public float 			timeKnockdownReset = 2;
	
	public bool 			isTurning;
	public float			turnAggregate = 0f;
	
	/// <summary>
	/// Each record method inserts at index 0, so element 0 is always the newest time; the
	/// time-since and isInCombat queries read only that element.
	/// </summary>
	protected List<float>	listTimeHit = new List<float>();
	protected List<float>	listTimeInterrupt = new List<float>();
	protected List<float>	listTimeAttack = new List<float>();
	public int 				currentHeat = 0;
	
	/// <summary>
	/// onHit, onHitAbility and onKnockdown push timerAttack's earliest allowed time forward;
	/// doMovement zeroes horizontal movement while timerMove is not ready.
	/// </summary>
	public ActionTimer timerAttack;
	public ActionTimer timerMove;
	
	public bool isClimbing;
	
	protected int			m_shieldPower = 0;
	/// <summary>
	/// The setter creates or removes the shield visual from the sign alone: e.g. 20 gives a
	/// capsule, two onHit calls at 10 each bring it to 0 and remove it with its sound.
	/// </summary>
	public int shieldPower {
		get {
			return m_shieldPower;
		}
		set{
			m_shieldPower = value;
			if (m_shieldPower > 0) {
				createEnergyShieldObject();
			} else {
				clearEnergyShieldObject();
			}
		}
	}
	
	/// <summary>
	/// Current speed multiplier applied in doMovement; updateMoveSpeedScale eases it toward
	/// targetMoveSpeedScale unless setMoveSpeedScaleImmediate sets both.
	/// </summary>
	public float moveSpeedScale = 1f;
	public float targetMoveSpeedScale = 1f;
	
	public bool isFlying;
	public float timePowerAttackBonus { get; set; }
	public float powerAttackAttMod { get; set; }

	public float xp { get; set; }	
	
	/// <summary>
	/// True whenever a ridable effect is stored; dismount clears it.
	/// </summary>
	public bool isRiding {
		get {
			if (effectRidable == null) {
				return false;
			}
			return true;
		}
	}
	
	/// <summary>
	/// The setter fires onEnterSneak or onLeaveSneak only on a real change, so setting the same
	/// value twice runs no hook twice.
	/// </summary>
	public bool isSneaking { 
		get { 
			return sneak;
		}
		set {
			if (value) {
				if (!sneak) {
					sneak = true;
					onEnterSneak();
				}
			} else {
				if (sneak) {
					sneak = false;
					onLeaveSneak();
				}
			}
		}
	}
	
	/// <summary>
	/// Same edge-triggered pattern as isSneaking, calling the swim hooks only on a change.
	/// </summary>
	public bool isSwimming {
		get {
			return swim;
		}
		set {
			if (value) {
				if (!swim) {
					swim = true;
					onEnterSwim();
				}
			} else {
				if (swim) {
					swim = false;
					onLeaveSwim();
				}
			}
		}
	}
	
	/// <summary>
	/// A change starts the sheathe or unsheathe coroutine, which moves mount points and switches
	/// the movement animation group.
	/// </summary>
	public bool sheathedWeapons {
		get {
			return m_sheathe;
		}
		set {
			if (value) {
				if (!m_sheathe) {
					m_sheathe = true;
					onSheathe();
				}
			} else {
				if (m_sheathe) {
					m_sheathe = false;
					onUnsheathe();
				}
			}
		}
	}
	
	protected GameModel gameModel;
	protected AnimConfig lastAttackAnimConfig = null;
	protected AnimationState lastAttackAnimState = null;
	protected AnimTrack animTrack = null;
	protected AnimMove animMove = null;
	protected Vector3 animMoveDir;
	protected float timeAnimMoveStart = -1;
	protected float timeAnimMoveEnd = -1;
	protected float timeCombatState = -9999.0f;
	
	public float maxAttackRange = 1.5f;
	public List<GameModel> listGameModels = new List<GameModel>();
	
	protected float timeForceStart = 0f;
	protected float forcePower = 0f;
	protected Vector3 vForceDir = Vector3.zero;
	protected Transform tCam;
	
	protected AttributeMgr attributeMgr = null;
	protected Inventory myInventory = null;
	protected RaycastHit[] hitInfoArray;
	/// <summary>
	/// Keys are hit distances, so iterating Values visits the nearest first; the player's own
	/// target is stored under -1 to sort ahead of everything. doHitCheck clears it after each
	/// check.
	/// </summary>
	protected SortedList<float, GameObject> hitList = new SortedList<float, GameObject>();
	/// <summary>
	/// Actors already struck in the current check, so one actor with several hit colliders is
	/// damaged once per swing.
	/// </summary>
	protected List<GameActor> listActorsHit = new List<GameActor>();
	protected ActorStateMgr stateMgr = null;
	protected GameEffectMgr myGameEffectMgr;
	
	public Footstep footstep;
	
	public GameObject prefabDeathEffect;
	
	public bool hibernate = false;
	public GameObject prefabEmergeHibernate;
	public Vector2 camShakeEmerge = new Vector2(.4f, 0.20f);

	protected GameEffectRidable effectRidable = null;
	protected bool 		sneak = false;
	public Transform tMovePhysics = null;
	protected bool swim = false;
	protected bool		m_sheathe = false;
	
	/// <summary>
	/// Picks RIDE_SPEED_BONUS while riding and MOVE_SPEED_BONUS otherwise, then multiplies
	/// baseSpeed by the factor attMgr returns; e.g. baseSpeed 4 and a factor of 1.25 give 5.
	/// </summary>
	protected float calcBaseSpeed() {
		if (isRiding) {
			return baseSpeed * attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.RIDE_SPEED_BONUS);
		}
		return baseSpeed * attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.MOVE_SPEED_BONUS);
	}
	
	public void resetSpeed() {
		speed = calcBaseSpeed();
	}
	
	/// <summary>
	/// Adds an AttributeMgr component the first time it is read with none cached; the setter
	/// ignores assignments. inventory and gameEffectMgr below follow the same lazy pattern.
	/// </summary>
	public AttributeMgr attMgr {
		get {
			if (attributeMgr == null) {
				attributeMgr = gameObject.AddComponent<AttributeMgr>();
				return attributeMgr;
			}
			return attributeMgr;
		}
		set {
		}
	}
	
	public Inventory inventory {
		get {
			if (myInventory == null) {
				myInventory = gameObject.AddComponent<Inventory>();
				return myInventory;
			}
			return myInventory;
		}
		set {
		}
	}
	
	public GameEffectMgr gameEffectMgr {
		get {
			if (myGameEffectMgr == null) {
				myGameEffectMgr = gameObject.AddComponent<GameEffectMgr>();
				return myGameEffectMgr;
			}
			return myGameEffectMgr;
		}
		set {
		}
	}
	
	public GameEffectRidable getEffectRidable() {
		return effectRidable;
	}
	
	public virtual void setGameEffectRidable(GameEffectRidable ridable) {
		effectRidable = ridable;
	}
	
	/// <summary>
	/// Returns the camera to third person and removes the ridable effect before clearing the
	/// reference, so the effect manager gets the live object; the player then refreshes icons and
	/// ammo status.
	/// </summary>
	public void dismount() {
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		gameEffectMgr.removeGameEffect(effectRidable);
		effectRidable = null;
		if (isPlayer()) {
			asPlayer().updateGuiIcons(true);
			asPlayer().ammoStatus.updateStatus(true);
		}
	}
	
	public bool canRideHere() {
		if (isSwimming == true) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Ignored while stunned or knocked down. JUMP_BONUS acts as a percentage: jumpPower 4 with
	/// bonus 25 gives 4 × 0.01 × 125 = 5 as the new upward velocity.
	/// </summary>
	public void startJump(Vector3 jumpDirection) {

		if (isStunned()) {
			return;
		}
		
		if (isKnockedDown() == false)
		{
			float p = jumpPower;
			
			p *= 0.01f * (100 + attMgr.getAttributeValue(Attribute.AttributeId.JUMP_BONUS));
			
			moveY = p;
			// The horizontal jump direction is lastMoveDir with y dropped, keeping its magnitude;
			// doMovement copies it into an airborne NPC's moveDir for up to one second.
			jumpDir = lastMoveDir;
			jumpDir.y = 0;			
			
			timeLastJump = Time.time;
			print ("jumpPower: " + jumpPower + " with bonus: " + p + " dir: " + jumpDir);
			// Jumping ends climbing so doMovement starts applying gravity again.
			isClimbing = false;
		}
	}	
	
	public float getMoveY() {
		return moveY;
	}
	
	protected bool 		hasDied = false;
	
	protected int 		playerDamageTotal = 0;
	
	public virtual List<GameModel> getModels() {
		return listGameModels;
	}
	
	protected GameObject objEnergyShield = null;
	
	/// <summary>
	/// Builds the shield capsule only when none exists and the actor is alive. It matches the
	/// controller's height and center, sits on the model's layer, and is parented to the actor so
	/// it follows it.
	/// </summary>
	protected void createEnergyShieldObject() {
		if (isDead()) {
			return;
		}
		
		if (objEnergyShield == null) {
			objEnergyShield = GameObject.CreatePrimitive(PrimitiveType.Capsule);
			objEnergyShield.name = "EnergyShield";
			CapsuleCollider col = (CapsuleCollider)objEnergyShield.GetComponent<Collider>();
			col.height = getCharacterController().height;
			objEnergyShield.layer = gameModel.gameObject.layer;
			objEnergyShield.transform.parent = this.gameObject.transform;
			objEnergyShield.transform.localPosition = getCharacterController().center;
			objEnergyShield.GetComponent<Renderer>().material = Resources.Load (GameModel.RESOURCE_BASE + "energyShield") as Material;
			MaterialAnimation4 matAnim = objEnergyShield.AddComponent<MaterialAnimation4>();
			matAnim.v = true;
			matAnim.u = true;
			matAnim.scrollSpeed = 1f;
		}
	}
	
	/// <summary>
	/// The destroy sound plays only when a capsule actually existed.
	/// </summary>
	protected void clearEnergyShieldObject() {
		if (objEnergyShield != null) {
			GameObject.Destroy (objEnergyShield);
			objEnergyShield = null;
			SoundPoolMgr.instance.playClip (gameObject, MyGameMgr.getInstance().clipShieldDestroy, 1f);
		}
	}
	
	public bool hasEnergyShield() {
		if (shieldPower > 0) {
			return true;
		}
		return false;
	}
	
	public ActorStateMgr getStateMgr() {
		return stateMgr;
	}
	
	public GameModel getModel() {
		return gameModel;
	}
	
	public bool isDead() {
		return hasDied;
	}
	
	public virtual bool isPlayer() {
		return false;
	}
	
	/// <summary>
	/// Null items and items whose type maps to no equip slot are ignored.
	/// </summary>
	public void equipItem(ItemInstance item) {
		if (item == null) {
			return;
		}
		
		Inventory.EquipSlot slot = ItemDefMgr.getEquipSlotFromItemType(item.def.type);
		if (slot != Inventory.EquipSlot.NONE) {
			inventory.equip(item, slot);
		}
	}

	/// <summary>
	/// Emptying the PRIMARY slot also clears currentWeapon and drops the combat state to NONE
	/// through setWeapon(null).
	/// </summary>
	public void unequipItem(ItemInstance item) {
		print ("unequip item: " + item.def.name);
		Inventory.EquipSlot slot = ItemDefMgr.getEquipSlotFromItemType(item.def.type);
		if (slot != Inventory.EquipSlot.NONE) {
			inventory.unequip(slot);
			if (slot == Inventory.EquipSlot.PRIMARY) {
				setWeapon(null);
			}
		}
	}
	
	protected virtual void onEnterSneak() {
	}
	
	protected virtual void onLeaveSneak() {
	}
	
	protected virtual void onEnterSwim() {
	}
	
	protected virtual void onLeaveSwim() {
	}
	
	/// <summary>
	/// NPCs are pushed opposite the player's facing, flattened, whatever animMove.dir is. For the
	/// player, dir 1 means right, 2 left, 3 back and anything else forward. The push window starts
	/// after delay and lasts duration, e.g. delay 0.2 and duration 0.5 at time 10 push from 10.2
	/// until 10.7. A positive jumpPower is added to moveY right away.
	/// </summary>
	public virtual void handleAnimationMove(AnimMove animMove) {
		this.animMove = animMove;
		
		if (isPlayer() == false) {
			animMoveDir = -GameActorPlayer.instance.myTransform.forward;
			animMoveDir.y = 0;
			animMoveDir.Normalize();
		} else {
			if (animMove.dir == 1) {
				animMoveDir = myTransform.right;
			} else if (animMove.dir == 2) {
				animMoveDir = -myTransform.right;
			} else if (animMove.dir == 3) {
				animMoveDir = -myTransform.forward;
			} else {
				animMoveDir = myTransform.forward;
			}
		}
		
		timeAnimMoveStart = Time.time + animMove.delay;
		timeAnimMoveEnd = timeAnimMoveStart + animMove.duration;
		
		if (animMove.jumpPower > 0) {
			moveY += animMove.jumpPower;
		}
	}
	
	Vector3 diff;
	
	public Quaternion getLookRotation(GameActor actor) {
		diff = actor.myTransform.position - myTransform.position;
		diff.y = 0;
		
		return Quaternion.LookRotation(diff.normalized);
	}
	
	/// <summary>
	/// Adds animMoveDir × speed to moveDir on each frame from the start time on, then drops the
	/// move once the end time has passed; doMovement calls it before scaling by deltaTime, so speed
	/// is in units per second.
	/// </summary>
	protected void updateAnimationMovement() {
		if (animMove == null) {
			return;
		}
		
		if (Time.time >= timeAnimMoveStart) {
			moveDir += animMoveDir * animMove.speed;
		}
		
		if ((Time.time > timeAnimMoveEnd)) {
			animMove = null;
		}
	}
	
	public void clearAnimMove() {
		animMove = null;
	}
	
	public void clearAppliedForce() {
		forcePower = 0;
		vForceDir = Vector3.zero;
	}
	
	/// <summary>
	/// Moves the actor by physics: a pooled rigidbody sphere is placed on the actor, its velocity
	/// cleared and pushed, and doMovement then follows tMovePhysics while that object stays active
	/// in the hierarchy.
	/// </summary>
	public void applyForcePhysicsTrack(Vector3 forceDir, float forcePower) {
		GameObject obj = ObjectPoolMgr.instance.retrieveAutoObject ("particles/PhysicsSphere") as GameObject;
		obj.transform.position = myTransform.position;
		obj.transform.rotation = myTransform.rotation;
		tMovePhysics = obj.transform;
		obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
		obj.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		obj.GetComponent<Rigidbody>().AddForce (forceDir * forcePower);
		ObjectPoolMgr.instance.returnObject (obj, 3);
	}
	
	/// <summary>
	/// Pushes accumulate: calls with power 5 and 3 leave forcePower 8, and their direction vectors
	/// are summed without normalizing.
	/// </summary>
	public void applyForce(Vector3 forceDir, float forcePower) {
		timeForceStart = Time.time;
		this.forcePower += forcePower;
		vForceDir += forceDir;
	}
	
	/// <summary>
	/// Rate at which applied force fades per second: a push of power 10 lasts 10 / 40 = 0.25 s.
	/// </summary>
	protected float friction = 40f;
	
	/// <summary>
	/// Adds forcePower × vForceDir to moveDir as a velocity, then reduces the power; direction and
	/// power reset together once it reaches zero.
	/// </summary>
	protected void updateAppliedForce() {
		if (forcePower <= 0) {
			return;
		}
		
		moveDir += forcePower * vForceDir;
		
		forcePower -= friction * Time.deltaTime;
		if (forcePower <= 0) {
			forcePower = 0;
			vForceDir = Vector3.zero;
		}
	}
	
	protected Vector3 vScratch;
	
	/// <summary>
	/// First eases any pitch or roll back to upright. An NPC on the ground that is not flying or
	/// strafing/backing turns toward moveDir; if the point it would step to is not in view, it
	/// stops and sets isTurning so it turns in place before walking.
	/// </summary>
	public void updateLookDir() {
		vScratch = myTransform.rotation.eulerAngles;
		if ((vScratch.x != 0) || (vScratch.z != 0)) {
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler (0f, vScratch.y, 0f), Time.deltaTime * 20f);
		}
				
		if (moveDir != Vector3.zero && isPlayer() == false) {
			isTurning = false;
			if ((moveStateBase == MoveState.STRAFE_LEFT) || (moveStateBase == MoveState.STRAFE_RIGHT) || (moveStateBase == MoveState.MOVE_BACK)) {
				//do nothing
			} else {
				if (isFlying == false && controller.isGrounded) {
		            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation (moveDir, Vector3.up), Time.deltaTime * getStateMgr().turnRateMultiplier);
	            
					if (isPositionInView(myTransform.position + moveDir) == false) {
						moveDir = Vector3.zero;
						isTurning = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Compares against the time stamped by the last setCombatState change.
	/// </summary>
	protected bool isCombatStateTimeElapsed(float totalTime) {
		if ((Time.time - timeCombatState) > totalTime) {
			return true;
		}
		
		return false;
	}
	
	protected virtual void updateCombatState() {
	}
	
	/// <summary>
	/// 9999 stands for never hit, so threshold checks on the result pass.
	/// </summary>
	public float timeSinceHit() {
		if (listTimeHit.Count > 0) {
			return Time.time - listTimeHit[0];
		}
		return 9999;
	}
	
	public float timeSinceInterrupt() {
		if (listTimeInterrupt.Count > 0) {
			return Time.time - listTimeInterrupt[0];
		}
		return 9999;
	}
	
	/// <summary>
	/// Seconds a hit or attack keeps the actor counted as in combat.
	/// </summary>
	protected static float timeCombatFlag = 7f;
	
	/// <summary>
	/// True if the newest hit or attack is within the 7 s window or the actor is blocking or
	/// parrying; e.g. a hit at t=20 counts at t=26 but not at t=27.5.
	/// </summary>
	public bool isInCombat() {
		if (listTimeHit.Count > 0) {
			if (listTimeHit[0] > (Time.time - timeCombatFlag)) {
				return true;
			}
		}
		if (listTimeAttack.Count > 0) {
			if (listTimeAttack[0] > (Time.time - timeCombatFlag)) {
				return true;
			}
		}
		if ((combatState == CombatState.BLOCK)
		|| (combatState == CombatState.PARRY)) {
			return true;
		}
		
		return false;
	}

	public float getTimeSinceLastAttack() {
		if (listTimeAttack.Count > 0) {
			return Time.time - listTimeAttack[0];
		}
		return 9999;
	}
	
	public bool hasTimeElapsedSinceAttack(float t) {
		if (getTimeSinceLastAttack() >= t) {
			return true;
		}
		return false;
	}
	
	public void recordAttackTime() {
		listTimeAttack.Insert (0, Time.time);
	}
	
	public void recordHitTime() {
		listTimeHit.Insert (0, Time.time);
		LogMgr.log (MyGameMgr.LOG_COMBAT, gameObject.name + " times Hit: " + listTimeHit.Count);
	}
	
	public void recordInterruptTime() {
		listTimeInterrupt.Insert (0, Time.time);
	}

	/// <summary>
	/// Heals a fraction of max health scaled by the regen factor, truncated but at least 1; e.g.
	/// max 200 at 0.02 gives 4, and a factor of 1.5 makes 6.
	/// </summary>
	protected void regenHealth(float percent) {
		int amt = (int) (getMaxHealth () * percent);
		amt = (int) (amt * (attributeMgr.getAttributeValueAsPercentFactor (Attribute.AttributeId.HEALTH_REGEN_BONUS)));
		if (amt < 1) {
			amt = 1;
		}
		applyHealthChange(amt, null);
	}
	
	/// <summary>
	/// Same scheme as regenHealth, using max mana and MANA_REGEN_BONUS.
	/// </summary>
	protected void regenMana(float percent) {
		int amt = (int) (getMaxMana () * percent);
		amt = (int) (amt * (attributeMgr.getAttributeValueAsPercentFactor (Attribute.AttributeId.MANA_REGEN_BONUS)));
		if (amt < 1) {
			amt = 1;
		}
		applyManaChange(amt, null);
	}
	
	/// <summary>
	/// Removes a fraction of MAX_HEAT: 0.1 removes 10 heat.
	/// </summary>
	protected void reduceHeat(float percent) {
		int amt = (int) (MAX_HEAT * percent);
		applyHeatChange(-amt, null);
	}
	
	protected float baseDefendEnergyFactor = 0.1f;
	protected float knockdownDuration = 3f;
	
	/// <summary>
	/// Each 100 XP is one level, and the remainder carries over: level 5 with 80 XP gaining 250
	/// reaches 330, levels up three times to 8, and keeps 30. Reaching MAX_LEVEL mid-loop stops it
	/// with the rest left in xp.
	/// </summary>
	public void addXP(float relXP) {
		
		if (level == MAX_LEVEL) {
			return;
		}
		
		xp += relXP;
		
		while ((xp >= 100) && (level < MAX_LEVEL)) {
			onLevelUp();
			xp -= 100;
		}
	}
	
	/// <summary>
	/// SortedList keys must be unique and indexer assignment would replace an equal key, so the key
	/// is bumped by 0.001 until free; e.g. a taken 1.2 becomes 1.201, keeping both objects.
	/// </summary>
	public static float uniqueHitKey(SortedList<float, GameObject> list, float key) {
		while (list.ContainsKey(key)) {
			key += 0.001f;
		}
		return key;
	}
	
	/// <summary>
	/// level rises before setCurrentHealth, so health refills to the new, larger maximum. Players
	/// also gain a talent point. The pooled particle is parented to the actor so it follows it
	/// until the pool takes it back.
	/// </summary>
	protected void onLevelUp() {
		level++;
		if (isPlayer() == true) {
			asPlayer().talentMgr.talentPointsToSpend++;
		}
		
		setCurrentHealth(getMaxHealth());
		
		GameObject obj = ObjectPoolMgr.instance.retrieveAutoObject("particles/LevelUp") as GameObject;
		obj.transform.position = myTransform.position + getCharacterController().center;
		obj.transform.parent = myTransform;
		ObjectPoolMgr.instance.returnObjectSaveParent(obj, 4, 2);
		
		if (isPlayer()) {
			GameEventLog.instance.onGameEvent("LEVEL UP");
		}
	}
	
	public CombatState combatState = CombatState.NONE;
	public ActorWeapon currentWeapon;
	
	/// <summary>
	/// Does nothing if the state is unchanged. Otherwise the leave hook sees the old state, then
	/// the state and its timestamp change before the enter hook runs.
	/// </summary>
	public void setCombatState(CombatState state) {
		if (combatState != state) {
			onLeaveCombatState(combatState);
			combatState = state;
			timeCombatState = Time.time;
			onEnterCombatState(combatState);
		}
	}
	
	protected virtual void onEnterCombatState(CombatState state) {
	}
	
	protected virtual void onLeaveCombatState(CombatState state) {
	}	
	
	/// <summary>
	/// A direct cast that throws if the actor is not a GameActorPlayer; callers check isPlayer
	/// first. asNpc works the same way.
	/// </summary>
	public GameActorPlayer asPlayer() {
		return (GameActorPlayer) this;
	}
	
	public GameActorNpc asNpc() {
		return (GameActorNpc) this;
	}
	
	/// <summary>
	/// Duration -1 leaves the effect's removal time unset, since only positive durations schedule
	/// one.
	/// </summary>
	public GameEffect createGameEffect(string effectId, int effectLevel) {
		return createGameEffect(-1f, false, effectId, effectLevel, null, 0f, 0);
	}
	
	public GameEffect createGameEffect(string effectId, int effectLevel, string sData, float fData, int nData) {
		return createGameEffect (-1f, false, effectId, effectLevel, sData, fData, nData);
	}
	
	/// <summary>
	/// Looks up the definition, creates the instance, copies level and payload data, then registers
	/// it with this actor as owner and the preferred target as target.
	/// </summary>
	public GameEffect createGameEffect(float duration, bool removeAfterAttack, string effectId, int effectLevel, string sData, float fData, int nData) { 
		EffectDef effDef = EffectDefMgr.getEffectDef(effectId);
		
		GameEffect ge = GameEffect.createGameEffectInstance (effDef);
		ge.effectLevel = effectLevel;
		if (duration > 0f) {
			ge.setTimeRemove (Time.time + duration);
		}
		ge.sData = sData;
		ge.fData = fData;
		ge.nData = nData;
		gameEffectMgr.addGameEffect (ge, this, getPreferredTarget ());
		return ge;
	}
	
	public void activateTalentLevel(TalentLevel tl) {
		foreach (UseEffect ae in tl.listUseEffects) {
			createGameEffect(ae.duration, ae.removeAfterAttack, ae.effectId, ae.effectLevel, ae.sData, ae.fData, ae.nData);
		}
	}
	
	public void startMeleeAttack(float swingTime) {
		StartCoroutine (doMeleeAttack(swingTime));
	}
	
	/// <summary>
	/// Records the attack and starts the swing, then waits swingTime frame by frame. The hit check
	/// runs only if no interrupt came during the swing: with swingTime 0.4 and an interrupt 0.1 s
	/// in, timeSinceInterrupt is 0.3 and the hit is skipped.
	/// </summary>
	private IEnumerator doMeleeAttack(float swingTime) {
		recordAttackTime();
		
		currentWeapon.onSwing();
		
		float timeElapsed = 0f;
		while (timeElapsed < swingTime) {
			timeElapsed += Time.deltaTime;
			yield return null;
		}
		
		//test to see if interrupted
		if (timeSinceInterrupt() > swingTime) {
			doHitCheck();
		}
	}
	
	public virtual GameActor getPreferredTarget() {
		return stateMgr.targetEnemy;
	}
	
	/// <summary>
	/// Gated by canAttack. It shakes the camera from the last attack's animation config, resolves
	/// up to 3 targets, and clears both scratch lists so the next check starts empty.
	/// </summary>
	public void doHitCheck() {
		
		if (canAttack () == false) {
			return; //ensure actor can attack
		}
		
		if ((lastAttackAnimConfig != null) && (lastAttackAnimConfig.shakeDuration > 0f)) {
			CameraMgr.instance.shakeCamera(myTransform.position, lastAttackAnimConfig.shakePower, lastAttackAnimConfig.shakeDuration);
		}
		
		//check with preferred target
		checkHits (getPreferredTarget(), currentWeapon, 3);
		hitList.Clear();
		listActorsHit.Clear();
	}
	
	/// <summary>
	/// A dead actor resets its weapon instead of firing; only the player's camera shakes on
	/// release.
	/// </summary>
	public void startRangedAttack() {
		if (isDead() == true) {
			currentWeapon.onReset();
			return;
		}
		
		recordAttackTime();
		currentWeapon.onRelease();
		
		if (isPlayer() == true) {
			CameraMgr.instance.shakeCamera(myTransform.position, currentWeapon.cameraShakePower, currentWeapon.cameraShakeDuration);
		}
	}
	
	public virtual LayerList getWeaponEffectLayerList() {
		return null;
	}
	
	/// <summary>
	/// Casts a capsule 0.4 in radius, spanning the feet to 1 unit up, 50 units along the facing or
	/// toward the preferred target if it is in view. Each hit is kept only if the nearest point of
	/// its collider bounds lies within maxAttackRange. Kept objects are sorted nearest first and
	/// handled until maxNumberOfTargets slots are used: actors pass verifyHit and take onHit once
	/// each, and other objects get an impact effect, an impulse and a WorldTarget notice.
	/// </summary>
	public void checkHits(GameActor preferredTarget, ActorWeapon weapon, int maxNumberOfTargets) {
		int count = 0;
		int otherCount = 0;
		GameActor target = null;
		
		int mask = getWeaponEffectLayerList().layerMask;
		// Adds the world-object layer so props can take hits; & 31 keeps the shift inside the 32
		// bits of an int mask.
		mask |= (1 << (MyGameMgr.LAYER_WORLD_OBJECT & 31));
		
		Vector3 forward = myTransform.forward;
		Vector3 org = myTransform.position;
		if ((preferredTarget != null) && (isInView (preferredTarget) == true)) {
			forward = preferredTarget.myTransform.position - myTransform.position;
			forward.Normalize();
		}
		
		hitInfoArray = Physics.CapsuleCastAll (org, org + (Vector3.up * 1f), 0.4f, forward, 50f, mask);

		Debug.DrawRay(org, (forward) * maxAttackRange, Color.white, 3);
		
		for (int i = 0; i < hitInfoArray.Length; i++) {
			// Distance is to the collider's nearest bound point rather than its center, so large
			// colliders can be hit at their edge.
			float distance = Vector3.Distance (myTransform.position, hitInfoArray[i].collider.ClosestPointOnBounds(myTransform.position));
			if (distance <= maxAttackRange) {
				if (isPlayer() == true) {
					if (GameActorPlayer.instance.isMyTarget (hitInfoArray[i].collider.gameObject) == true) {
						// The player's current target gets key -1 so it takes the first slot even
						// when another object is closer.
						hitList[uniqueHitKey(hitList, -1f)] = hitInfoArray[i].collider.gameObject;
					} else {
						hitList[uniqueHitKey(hitList, distance)] = hitInfoArray[i].collider.gameObject;
					}
				} else {
					hitList[uniqueHitKey(hitList, distance)] = hitInfoArray[i].collider.gameObject;
				}
			} else {
				print ("target too far away: " + hitInfoArray[i].collider.gameObject.name + " range:  " + maxAttackRange + " distance : " + distance);
			}
		}
		
		foreach (GameObject obj in hitList.Values) {

			if (count < maxNumberOfTargets) {
				if (getWeaponEffectLayerList().containsLayer (obj.layer) == true) {
					// Colliders may sit on child hit zones; the GameActor is looked up on the
					// hierarchy root.
					target = obj.transform.root.gameObject.GetComponent<GameActor>();
					if (target != null) {
						if (listActorsHit.Contains (target) == false) {
							if (target.verifyHit (weapon)) {
								Vector3 hitPos = obj.GetComponent<Collider>().ClosestPointOnBounds(org);
								currentWeapon.onHit (target, hitPos, obj.GetComponent<Collider>(), 0f);
								listActorsHit.Add(target);
								count++;
							}
						}
					}
				} else {
					// Non-actor objects use up a slot too: with a limit of 3, a crate in front of
					// three actors leaves only two actors hit.
					count++;
					otherCount++;
					print ("hit object: " + obj.name);
					
					Vector3 hitPos = weapon.transform.position;
					if (obj.GetComponent<Collider>() != null) {
						hitPos = obj.GetComponent<Collider>().ClosestPointOnBounds(hitPos);
					}
					currentWeapon.onHit (null, hitPos, obj.GetComponent<Collider>(), 0f);
					
					if (obj.GetComponent<Rigidbody>() != null) {
						obj.GetComponent<Rigidbody>().AddForceAtPosition((hitPos - myTransform.position).normalized * weapon.knockbackPower, hitPos, ForceMode.Impulse);
					}
					
					WorldTarget target2 = obj.GetComponent<WorldTarget>();
					if (target2 != null) {
						target2.onHit(hitPos, weapon.getItemDefWeapon().damageType);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets a flat velocity of length speed toward pos; a pos at the actor's own spot yields a zero
	/// vector, since Unity normalizes near-zero vectors to zero.
	/// </summary>
	public void updateMoveDir(Vector3 pos) {
		diff = pos - myTransform.position;
		moveDir = diff;
		moveDir.y = 0;
		moveDir.Normalize();
		moveDir *= speed;
	}
	
	/// <summary>
	/// Turns around the vertical axis only, at a rate set by the state manager's
	/// turnRateMultiplier.
	/// </summary>
	public void turnTowardsPosition(Vector3 pos) {
		diff = pos - myTransform.position;
		diff.y = 0;
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(diff.normalized, Vector3.up), Time.deltaTime * getStateMgr().turnRateMultiplier);
	}
	
	public bool isSlidingSlope { get; set; }
	public Vector3 climbNormal { get; set; }
	public bool canClimbHere { get; set; }
	
	protected Vector3 groundNormal;
	protected RaycastHit groundHitInfo;
	protected int climbMask = 1 << MyGameMgr.LAYER_CLIMBABLE;
	protected bool	groundedLastFrame = false;
	protected bool	overheated = false;

	/// <summary>
	/// Minimum dot of the ground normal with up counted as walkable: 0.5 is about 60 degrees, and
	/// 0.3, used where climbing is allowed, is about 72.5 degrees.
	/// </summary>
	protected float minGroundNormal = 0.50f;
	
	/// <summary>
	/// The per-frame movement step. The order matters: physics tracking and death return early,
	/// speed scaling and stun/timer blocks shape the horizontal part before forces and animation
	/// pushes are added, gravity sets y, and the whole vector becomes displacement before the slope
	/// handling and the single controller.Move. It then records grounding, landing and fall damage,
	/// footsteps and the model animation update.
	/// </summary>
	public void doMovement() {
		
		// While a physics-track sphere is active, the actor is dragged to its position and
		// rotation and skips all other movement; once it goes inactive the reference is dropped.
		if (tMovePhysics != null) {
			if (tMovePhysics.gameObject.activeInHierarchy == true) {
				moveDir = tMovePhysics.position - myTransform.position;
				moveDir.Normalize();
				controller.Move (tMovePhysics.position - myTransform.position);
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, tMovePhysics.rotation, Time.deltaTime * 10f);
				return;
			} else {
				tMovePhysics = null;
			}
		}
		
		// Saved before this frame's changes; startJump reads it as the jump direction.
		lastMoveDir = moveDir;
		
		// Dead actors only fall: horizontal movement is zeroed and gravity builds moveY until
		// grounded.
		if (hasDied == true) {
			moveStateBase = MoveState.DEAD;
			
			if ((controller != null) && (controller.isGrounded == false)) {
				moveY += gravity * Time.deltaTime;
				moveDir = Vector3.zero;
				moveDir.y = moveY;
				controller.Move (moveDir);
			}

			return;
		}

		// Airborne NPCs within one second of a jump keep the jump's horizontal direction instead
		// of their steering.
		if (isPlayer() == false) {
			if (!controller.isGrounded) {
				if (Time.time - timeLastJump < 1) {
					moveDir.x = jumpDir.x;
					moveDir.z = jumpDir.z;
				}
			} 
		}
		
		updateMoveSpeedScale();
		moveDir *= moveSpeedScale;

		// Stuns, knockdowns and a busy move timer cancel horizontal movement and force the IDLE
		// move state; flying actors are exempt.
		if (isFlying == false) {
			if (isStunned() || isKnockedDown()) {
				moveDir.x = 0;
				moveDir.z = 0;
				moveStateBase = MoveState.IDLE;
			}

			if (timerMove.isReady() == false) {
				moveDir.x = 0;
				moveDir.z = 0;
				moveStateBase = MoveState.IDLE;
			}
		}
		
		updateLookDir();
		
		updateAppliedForce();
		
		updateAnimationMovement();
		
		// Climbing and flying keep moveY as set by others; otherwise gravity adds to it, e.g. -9.8
		// × 0.02 s lowers it by about 0.2 per frame.
		if (isClimbing == true) {
			moveDir.y = moveY;
		} else if (isFlying) {
			moveDir.y = moveY;
		} else {
			moveY += gravity * Time.deltaTime;
			
			moveDir.y = moveY;
		}
		
		// Turns velocity into this frame's displacement.
		moveDir *= Time.deltaTime;

		isSlidingSlope = false;
		// Slope handling runs only for a grounded player on foot, not flying, climbing or
		// swimming.
		if (isFlying == false)
		if (isClimbing == false) 
		if (isSwimming == false) 
		if (controller.isGrounded) {
		if (isPlayer() == true) {
			if (canClimbHere) {
				minGroundNormal = 0.30f;
			} else {
				minGroundNormal = 0.5f;
			}
			
			// On ground steeper than the threshold, the controller is nudged along the ground
			// normal with its vertical part scaled by gravity, whether the contact is below or to
			// the side.
			if (Vector3.Dot (groundNormal, Vector3.up) < minGroundNormal) {
				if ((controller.collisionFlags & CollisionFlags.Below) != 0)
				{
					controller.Move (new Vector3(groundNormal.x, gravity * groundNormal.y, groundNormal.z) * Time.deltaTime);
				}				
				else if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
				{
					controller.Move (new Vector3(groundNormal.x, gravity * groundNormal.y, groundNormal.z) * Time.deltaTime);
				}	
				
				// Casts 0.2 units down from 0.1 above the feet; with no ground straight below, the
				// actor counts as sliding.
				if (Physics.Raycast (myTransform.position + (Vector3.up * 0.1f), -Vector3.up, out groundHitInfo, 0.2f, MyGameMgr.layerMaskWorldWithDefault) == false) {
					isSlidingSlope = true;
				}
			}
		}
		}

		if ((controller.enabled == true) && (moveDir != Vector3.zero)) {
			controller.Move (moveDir);
		}
		
		if (controller.isGrounded) {
			timeLastGrounded = Time.time;
			
			// A landing is a grounded frame after an airborne one with moveY below -5; it plays
			// the land animation. A player landing faster than 8 units/s while not riding also
			// shakes the camera and takes fall damage.
			if ((groundedLastFrame == false) && (moveY < -5)) {
				gameModel.queueAnimation (GameModel.ANIM_LAND, gameModel.landAnimBlendTime);
				if (isPlayer()) {
					CameraMgr.instance.cameraMode.onLanded(-moveY);
					if ((moveY < -8f) && (isRiding == false)) {
						print ("fall damage moveY: " + moveY);
						CameraShakeHandler.instance.shake(GameActorPlayer.instance.myTransform.position, -moveY, 0.4f);
						calcFallDamage ();
					}
				}
			}
			
			moveY = -3f;
			groundedLastFrame = true;
		} else {
			groundedLastFrame = false;
			// Outside cut scenes, a player falling faster than 100 units/s takes fall damage while
			// still airborne, on each such frame.
			if ((moveY < -100.0f) && (CutScene.cutSceneIsRunning == false)) {
				if (isPlayer() == true) {
					calcFallDamage ();
				}
			}
		}
		
		if (footstep != null) {
			footstep.onMovement(moveStateBase, moveSpeedScale, groundedLastFrame, isSneaking, isSwimming, isDead());
		}
		
		gameModel.updateModelAnimation();
	}
	
	/// <summary>
	/// Subtracts 8 × the FALL_DAMAGE_RESIST factor from the impact speed and squares the rest. At
	/// -20 with factor 1.5 this gives 20 - 12 = 8, so 64 damage. Below level 4, 50 is subtracted:
	/// at -15 with factor 1, 7² - 50 = -1, so no damage.
	/// </summary>
	protected void calcFallDamage() {
		int fallDamage = (int) (-moveY);
		fallDamage = (int)(fallDamage - (8 * attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.FALL_DAMAGE_RESIST)));
		if (fallDamage < 0) {
			fallDamage = 0;
		}
		
		int hitDamage = fallDamage * fallDamage;
		if (level < 4) {
			hitDamage -= 50;
		}
		
		print ("fall damage3: " + fallDamage);
		if (hitDamage <= 0) {
			return;
		}
		print ("fall damage: " + hitDamage);
		this.applyHealthChange (-hitDamage, null);
		if (isDead() == false) {
			SoundPoolMgr.instance.getSoundPoolCombatSource (gameModel.combatSourcePoolId).playPoolClip(this.gameObject, SoundPoolCombatSource.EventId.PAIN);
		}
	}
	
	protected float getStealthSpeedScale() {
		return 1f;
	}
	
	/// <summary>
	/// Lerps by 5 × deltaTime of the gap each frame, about 8% per frame at 60 fps. Lerp only
	/// approaches 0, so a zero target snaps once the scale is approximately 0.
	/// </summary>
	protected void updateMoveSpeedScale() {
		if (targetMoveSpeedScale == 0) {
			if (Mathf.Approximately (moveSpeedScale, 0f)) {
				moveSpeedScale = 0;
			} else {
				moveSpeedScale = Mathf.Lerp (moveSpeedScale, targetMoveSpeedScale, Time.deltaTime * 5f);
			}
		} else {
			moveSpeedScale = Mathf.Lerp (moveSpeedScale, targetMoveSpeedScale, Time.deltaTime * 5f);
		}
	}
	
	/// <summary>
	/// While sneaking, the scale jumps to the stealth scale; otherwise it eases back to 1.
	/// </summary>
	public void setMoveSpeedScaleDefault() {
		if (isSneaking == true) {
			setMoveSpeedScaleImmediate (getStealthSpeedScale());
		} else {
			targetMoveSpeedScale = 1f;
		}
	}
	
	private float scratchModFactor = 0f;
	
	/// <summary>
	/// While sneaking, the target is clamped to [0, stealth scale]; otherwise any value passes.
	/// scratchModFactor is shared scratch that is overwritten before each use.
	/// </summary>
	public void setMoveSpeedScale(float f) {
		if (isSneaking == true) {
			scratchModFactor = Mathf.Clamp (f, 0f, getStealthSpeedScale());
		} else {
			scratchModFactor = f;
		}
		
		targetMoveSpeedScale = scratchModFactor;
	}

	/// <summary>
	/// Sets current and target together, so no easing follows.
	/// </summary>
	public void setMoveSpeedScaleImmediate(float f) {
		if (isSneaking == true) {
			scratchModFactor = Mathf.Clamp (f, 0f, getStealthSpeedScale());
		} else {
			scratchModFactor = f;
		}
		
		moveSpeedScale = scratchModFactor;
		targetMoveSpeedScale = scratchModFactor;
	}
	
	public virtual void onAttack() {
		
	}
	
	/// <summary>
	/// The pooled effect is placed at the center of the model's first child renderer bounds.
	/// </summary>
	protected void createDeathEffect() {
		if (prefabDeathEffect != null) {
			GameObject goEffect = ObjectPoolMgr.instance.retrieveAutoObject(prefabDeathEffect) as GameObject;
			goEffect.transform.position = gameModel.GetComponentInChildren<Renderer>().bounds.center;
			
			ObjectPoolMgr.instance.returnObject (goEffect, 2f, 1f);
		}
	}
	
	public virtual void onDeath() {
	}
	
	public virtual void onSkillSuccess(Attribute.AttributeId attId, int successTargetLevel) {
	}
	
	public void onHit(ActorWeapon weapon, Collider hitCollider) {
		onHit(weapon, hitCollider, 1f);
	}
	
	/// <summary>
	/// Dead actors and unkillable NPCs ignore hits. An energy shield absorbs the whole hit for 10
	/// shield power. Damage comes from the weapon, the hit zone's armor factor and a distance
	/// factor clamped to [0.01, 1]: 40 damage at 0.5 becomes 20. A killing hit plays death
	/// reactions and returns. A surviving target reacts through its state manager, gets targeting
	/// and feedback, and may be knocked down or interrupted.
	/// </summary>
	public void onHit(ActorWeapon weapon, Collider hitCollider, float distanceFactor) {

		if (hasDied == true) {
			print ("weapon hit dead actor");
			return;
		}

		if ((isPlayer() == false) && (asNpc().cannotKill == true)) {
			return;
		}

		recordHitTime();
		
		if (hasEnergyShield() == true) {
			shieldPower -= 10;
			SoundPoolMgr.instance.playClip(this.gameObject, MyGameMgr.getInstance().clipShieldHit);
			return;
		}
			
		// A HitZone on the struck collider, such as a weak spot, replaces the default factor of 1.
		float armorFactor = 1f; //use default armor factor of 1, or the hitzone's set armor factor
		HitZone hitZone = hitCollider.gameObject.GetComponent<HitZone>();
		if (hitZone != null) {
			armorFactor = hitZone.armorFactor;
			print ("HitZone: " + hitZone.gameObject.name + " armorFactor: " + armorFactor);
		}

		int damage = MyGameMgr.getInstance().calcWeaponDamage (this, weapon, armorFactor);
		
		float distance = Mathf.Clamp(distanceFactor, 0.01f, 1f);
		
		print ("Damage distance factor:  " + distance + " : " + damage);
		damage = (int) (damage * distance);
		print ("After distance factor:  " + damage);
		
		HitResult hr = HitResult.Hit;

		print (weapon.gameObject.name + " " + damage + " damage to " + this.gameObject.name);
		
		if (damage < 0) {
			damage = 0;
		}
		
		// Only positive damage changes health and credits the attacker's weapon skill against this
		// actor's level.
		if (damage > 0) {
			applyHealthChange (-damage, weapon.actor);
			weapon.actor.onSkillSuccess(weapon.getItemDefWeapon().attId, level);
		}
		
		// Killing blow: it records an interrupt, pushes an NPC's ragdoll ten times the weapon
		// knockback in the attack's hit direction and plays the hit animation, then returns before
		// the survivor logic.
		if (hasDied == true) {
			
			recordInterruptTime();
			
			if (isPlayer() == false) {
				AnimConfig.Direction dirHit = AnimConfig.Direction.BACK;
				if (weapon.actor.lastAttackAnimConfig != null) {
					dirHit = weapon.actor.lastAttackAnimConfig.dirHit;
				}
				applyRigidbodyForce (dirHit, weapon.knockbackPower * 10f);

				if (weapon.actor.lastAttackAnimConfig != null) {
					gameModel.rewindAnimationByTag (GameModel.hitAnimTagFromDir(weapon.actor.lastAttackAnimConfig.dirHit));
					gameModel.queueAnimationByTag (GameModel.hitAnimTagFromDir(weapon.actor.lastAttackAnimConfig.dirHit));
				} else {
					gameModel.queueAnimationByTag (GameModel.ANIM_HIT_RIGHT);
				}
			}
			
			SoundPoolMgr.instance.getSoundPoolCombatTarget (gameModel.combatTargetPoolId).playPoolClip (this.gameObject, SoundPoolCombatTarget.EventId.HIT);
			
			if (isPlayer() == true) {
				CameraMgr.instance.shakeCamera(myTransform.position, 70f, 0.29f);
			}

			return;
		}

		// Landing any surviving hit breaks the attacker's sneak.
		weapon.actor.isSneaking = false;
		
		if (stateMgr != null) {
			stateMgr.onHit (weapon.actor, damage);
		}
		
		if (isPlayer() == true) {
			if ((CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) && (hr == HitResult.Hit) && (Random.Range (0, 100) < 50)) {
				SimpleGUI.instance.showElementsWithTag("GuiBloodSplatter");
			}
			
			// An untargeted player locks onto a living attacker within a wide view test (dot 0.1).
			if ((asPlayer().actorTarget == null) && (weapon.actor.isDead() == false) && (isPositionInView(weapon.actor.myTransform.position, 0.1f) == true)) {
				asPlayer().actorTarget = weapon.actor;
			}
			asPlayer().clearAutoMove();
			
			CameraMgr.instance.shakeCamera(myTransform.position, 20f, 0.25f);
		} else {
			StartCoroutine (doFlashHit ());
			CameraMgr.instance.shakeCamera(weapon.actor.myTransform.position, weapon.cameraShakePower, weapon.cameraShakeDuration);
		}
		
		// Three rules can block an interrupt: the attacker's animation layer is below this actor's
		// current attack layer; a level roll of 25 + 5 × (own level - attacker level) percent,
		// e.g. 35% for level 6 against level 4; or an interrupt within the last 2 s.
		bool interrupt = true;
		
		if ((lastAttackAnimConfig != null) && (weapon.actor.lastAttackAnimConfig != null) && (weapon.actor.lastAttackAnimConfig.animLayer < lastAttackAnimConfig.animLayer)) {
			interrupt = false;
		}
		
		if (Random.Range (0, 100) < (25 + ((level - weapon.actor.level) * 5))) {
			interrupt = false;
		}
		
		if (timeSinceInterrupt() < 2f) {
			interrupt = false;
		}
		
		// A knockdown takes precedence over the block, parry and flinch animations.
		if (checkKnockdown(weapon, damage) == true) {
			onKnockdown(weapon.knockbackPower);
		}
		
		else if (hr == HitResult.Block) {
			gameModel.queueAnimation (GameModel.ANIM_BLOCK_HIT);
		}
		
		else if (hr == HitResult.Parry) {
			gameModel.queueAnimation (GameModel.ANIM_PARRY_HIT);
		}
		
		else if (weapon.actor.lastAttackAnimConfig != null) {
			if (interrupt == true) {
				recordInterruptTime();
				gameModel.rewindAnimationByTag (GameModel.hitAnimTagFromDir (weapon.actor.lastAttackAnimConfig.dirHit));
				gameModel.queueAnimationByTag (GameModel.hitAnimTagFromDir(weapon.actor.lastAttackAnimConfig.dirHit));
			}
		} else if (interrupt == true) {
			recordInterruptTime();
			gameModel.queueAnimationByTag (GameModel.ANIM_HIT_RIGHT);
		}
		
		if (hr == HitResult.Hit) {
			SoundPoolMgr.instance.getSoundPoolCombatTarget(gameModel.combatTargetPoolId).playPoolClip(gameObject, SoundPoolCombatTarget.EventId.HIT);
			// An interrupting hit holds back this actor's next attack for at least 0.5 s.
			if (interrupt == true) {
				print ("Hit is interrupt");
				
				if (isPlayer()) {
					timerAttack.setMinDelayFromNow(0.5f);
				} else {
					timerAttack.setMinDelayFromNow(0.5f);
				}
			}
		} else if (hr == HitResult.Block) {
			SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipBlock);
		} else if (hr == HitResult.Parry) {
			SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipParry);
		}
	}

	/// <summary>
	/// Flashes the model: dissolve power 1, then 0, 0.05 s apart; it stops early if the actor dies.
	/// </summary>
	private IEnumerator doFlashHit() {
		bool done = false;
		int count = 0;
		while (done == false) {
			if (hasDied == true) {
				done = true;
			}
			if (done == false) {
				if ((count % 2) == 0) {
					gameModel.setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1f);
				} else {
					gameModel.setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 0f);
				}
				if (count == 1) {
					done = true;
				}
			}
			count++;
			yield return new WaitForSeconds (0.05f);
		}
	}
	
	/// <summary>
	/// damage goes to applyHealthChange unchanged, so callers pass a negative value to harm. It
	/// credits the source's TECHNOLOGY skill, always plays the upward-hit reaction, and blocks
	/// attacks for 1 s, or ragdoll-pushes a killed NPC backward.
	/// </summary>
	public virtual void onHitAbility (GameActor srcActor, int damage, float knockbackPowerDeath) {

		if (hasDied == true) {
			return;
		}
		
		isSneaking = false;
		
		recordHitTime();
		applyHealthChange (damage, srcActor);
		srcActor.onSkillSuccess (Attribute.AttributeId.TECHNOLOGY, level);
		
		if (hasDied == true) {
			if (isPlayer() == false) {
				applyRigidbodyForce (AnimConfig.Direction.BACK, knockbackPowerDeath * 10f);
				gameModel.rewindAnimationByTag (GameModel.ANIM_HIT_UP);
				gameModel.queueAnimationByTag (GameModel.ANIM_HIT_UP);
			}
			return;
		}

		if (stateMgr != null) {
			stateMgr.onHit (srcActor, damage);
		}		
		
		gameModel.rewindAnimationByTag (GameModel.ANIM_HIT_UP);
		gameModel.queueAnimationByTag (GameModel.ANIM_HIT_UP);
		recordInterruptTime();
		timerAttack.setMinDelayFromNow(1f);
		
		SoundPoolMgr.instance.getSoundPoolCombatSource(gameModel.combatSourcePoolId).playPoolClip(gameObject, SoundPoolCombatSource.EventId.PAIN);
	}
	
	public void setKnockdownTime(float t) {
		timeKnockdown = t;
	}
	
	/// <summary>
	/// Dead actors, players riding a mech and actors set not to receive force cannot be knocked
	/// down.
	/// </summary>
	public bool canKnockdown() {
		if (isDead() == true) {
			return false;
		}
		
		if ((isPlayer() == true) && (asPlayer().isRiding == true) && (asPlayer().getEffectRidable().isMech() == true)) {
			return false;
		}
		
		if (canReceiveForce == false) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Ignored within knockdownDuration of the previous knockdown. It plays the animation, pushes
	/// the actor backward against its own facing with a small upward hop, and blocks attacks for
	/// the whole duration.
	/// </summary>
	public void onKnockdown(float knockbackPower) {
		
		if ((Time.time - timeKnockdown) < knockdownDuration) {
			return;
		}
		
		print ("************knockdown!!!!!");
		
		timeKnockdown = Time.time;
		gameModel.queueAnimation(GameModel.ANIM_KNOCKDOWN);
		
		Vector3 forceDir = -myTransform.forward;
		forceDir.Normalize ();
		
		moveY = 1;
		applyForce (forceDir, knockbackPower);

		timerAttack.setMinDelayFromNow(knockdownDuration);
		recordInterruptTime();
	}
	
	/// <summary>
	/// Only acts on a non-kinematic root rigidbody, i.e. while ragdoll physics is live. Directions
	/// are relative to the actor's facing, except UP and DOWN; any other direction adds a zero
	/// impulse.
	/// </summary>
	public void applyRigidbodyForce(AnimConfig.Direction hitDir, float forceFactor) {
		Rigidbody rb = gameModel.getRootRigidbody ();
		if (rb == null) {
			return;
		}

		if (rb.isKinematic == true) {
			return;
		}
		
		Vector3 force = Vector3.zero;
		if (hitDir == AnimConfig.Direction.RIGHT) {
			force = forceFactor * myTransform.right;
		}
		
		else if (hitDir == AnimConfig.Direction.LEFT) {
			force = -forceFactor * myTransform.right;
		}
		
		else if (hitDir == AnimConfig.Direction.DOWN) {
			force = -forceFactor * Vector3.up;
		}
		
		else if (hitDir == AnimConfig.Direction.UP) {
			force = forceFactor * Vector3.up;
		}
		
		else if (hitDir == AnimConfig.Direction.BACK) {
			force = -forceFactor * myTransform.forward;
		}
		
		else if (hitDir == AnimConfig.Direction.FORWARD) {
			force = forceFactor * myTransform.forward;
		}
		
		rb.AddForce(force, ForceMode.Impulse);
	}
	
	/// <summary>
	/// 20 per point of level plus endurance: level 5 with endurance 10 gives 300. getMaxMana uses
	/// intellect the same way.
	/// </summary>
	public int getMaxHealth() {
		return (20 * (level + attMgr.getAttributeValueInt(Attribute.AttributeId.ENDURANCE)));
	}
	
	public int getMaxMana() {
		return (20 * (level + attMgr.getAttributeValueInt(Attribute.AttributeId.INTELLECT)));
	}
	
	/// <summary>
	/// 180 plus 5 per strength point: strength 8 gives 220.
	/// </summary>
	public int getMaxWeight() {
		return (180 + (attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH) * 5));
	}
	
	public bool isEncumbered() {
		if (hasDied == true) {
			return false;
		}
		
		if (inventory.getTotalWeight() > getMaxWeight()) {
			return true;
		}
		
		return false;
	}
	
	public bool isExhausted() {
		return false;
	}
	
	public bool isOverheated() {
		return overheated;
	}
	
	/// <summary>
	/// Clamps to [0, max]. The first time health reaches 0 sets hasDied and calls onDeath once;
	/// later values do not clear hasDied.
	/// </summary>
	public void setCurrentHealth(int val) {
		currentHealth = val;
		if (currentHealth <= 0) {
			currentHealth = 0;
			if (hasDied == false) {
				hasDied = true;
				print (gameObject.name + " died");
				onDeath();
			}
		} else if (currentHealth > getMaxHealth()) {
			currentHealth = getMaxHealth();
		}
	}	

	public void setCurrentMana(int val) {
		currentMana = val;
		if (currentMana <= 0) {
			currentMana = 0;
		} else if (currentMana > getMaxMana()) {
			currentMana = getMaxMana();
		}
	}
	
	/// <summary>
	/// Heat latches: overheated turns on at MAX_HEAT and off only at 0, so heat falling from 100 to
	/// 50 still counts as overheated.
	/// </summary>
	public void setCurrentHeat(int val) {
		currentHeat = val;
		if (currentHeat <= 0) {
			currentHeat = 0;
			overheated = false;
		} else if (currentHeat >= MAX_HEAT) {
			currentHeat = MAX_HEAT;
			overheated = true;
		}
	}
	
	/// <summary>
	/// Ignored during cut scenes and for unkillable NPCs. Damage from the player to another living
	/// actor is tallied first; positive amounts heal up to the maximum.
	/// </summary>
	public void applyHealthChange(int amt, GameActor srcActor) {
		if (CutScene.cutSceneIsRunning == true) {
			return;
		}
		
		if ((isPlayer() == false) && (asNpc().cannotKill == true)) {
			return;
		}
		
		if ((srcActor != null) && (amt < 0)) {
			if (srcActor != this) {
				if (srcActor.isPlayer()) {
					if (hasDied == false) {
						addPlayerDamage (-amt);
					}
				}
			}
		}
		
		currentHealth += amt;
		setCurrentHealth (currentHealth);
	}
	
	public void addPlayerDamage(int n) {
		playerDamageTotal += n;
	}

	public void applyManaChange(int amt, GameActor srcActor) {
		if (CutScene.cutSceneIsRunning == true) {
			return;
		}
		
		currentMana += amt;
		setCurrentMana (currentMana);
	}
	
	public void applyHeatChange(int amt, GameActor srcActor) {
		if (CutScene.cutSceneIsRunning == true) {
			return;
		}
		
		currentHeat += amt;
		setCurrentHeat (currentHeat);
	}
	
	protected float timeLastEnergyMessage = -9999.0f;
	
	/// <summary>
	/// Fails without spending if mana is short. The player hears a sound and a message at most once
	/// every 2 s, saying exhausted at 0 mana and needing more energy otherwise.
	/// </summary>
	public bool payManaCost(int mana) {
		if (currentMana < mana) {
			print ("Failed to pay mana cost: " + mana + " currentMana: " + currentMana);
			if ((isPlayer() == true) && ((Time.time - timeLastEnergyMessage) > 2.0f)) {
				timeLastEnergyMessage = Time.time;
				SoundPoolMgr.instance.getSoundPoolCombatSource(gameModel.combatSourcePoolId).playPoolClip(gameObject, SoundPoolCombatSource.EventId.EXERT);
				if (currentMana == 0) {
					MyGameMgr.getInstance().showMessage ("You are exhausted.");
				} else {
					MyGameMgr.getInstance().showMessage ("You need more energy.");
				}
			}
			return false;
		}
		
		applyManaChange (-mana, null);
		return true;
	}
	
	private int scratchLeveledCost = 0;
	
	public int getManaCost(float baseCost) {
		return getManaCost (baseCost, true);
	}
	
	/// <summary>
	/// Scales the cost by level, truncates, then applies ENERGY_BONUS as a percent discount for
	/// magic costs: base 2.5 at level 6 gives 15, and bonus 20 makes it 0.8 × 15 = 12.
	/// </summary>
	public int getManaCost(float baseCost, bool isMagicCost) {
		
		scratchLeveledCost = (int) (baseCost * level);
		
		if (isMagicCost == true) {
			scratchModFactor = (1f - (0.01f * attMgr.getAttributeValue(Attribute.AttributeId.ENERGY_BONUS)));
		} else {
			scratchModFactor = 1f;
		}
		
		return (int) (scratchModFactor * scratchLeveledCost);
	}

	/// <summary>
	/// Hits under 2 damage never knock down. The attacker's last animation shakePower acts as a
	/// percent chance, reduced by KNOCKDOWN_RESIST: 30 against 10 resist gives a 20% chance.
	/// </summary>
	protected bool checkKnockdown(ActorWeapon weaponHit, int damage) {
		
		if (Mathf.Abs (damage) < 2) {
			return false;
		}
		
		if (weaponHit.actor.lastAttackAnimConfig != null) {
			
			if (weaponHit.actor.lastAttackAnimConfig.shakePower > 0) {
				
				float knockdownFactor = weaponHit.actor.lastAttackAnimConfig.shakePower;
				knockdownFactor -= attMgr.getAttributeValue (Attribute.AttributeId.KNOCKDOWN_RESIST);
				if (Random.Range (0, 100) < knockdownFactor) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Null clears the weapon and returns combat state to NONE. Otherwise reach is the weapon's
	/// range plus the controller radius, or a flat 100 for ranged weapons, and the combat state
	/// becomes the weapon's idle state.
	/// </summary>
	public void setWeapon(GameObject objWeapon) {
		if (objWeapon == null) {
			currentWeapon = null;
			setCombatState (CombatState.NONE);
			return;
		}

		currentWeapon = objWeapon.GetComponent<ActorWeapon>();
		
		maxAttackRange = currentWeapon.getItemDefWeapon().range + (controller.radius);
		if (currentWeapon.getItemDefWeapon().type == ItemDef.ItemType.WEAPON_RANGE) {
			maxAttackRange = 100f;
		}
		currentWeapon.configure (this);
		
		setCombatState (ItemDefMgr.getIdleCombatState(currentWeapon.getItemDefWeapon()));
	}
	
	protected void onSheathe() {
		StartCoroutine (doSheathe());
	}
	
	/// <summary>
	/// Plays the sheathe animation only with a weapon equipped, waits 0.7 s, then plays the melee
	/// sound. It moves the mounts only if the model did not change during the wait, then refreshes
	/// the movement group.
	/// </summary>
	protected IEnumerator doSheathe() {
		GameModel gameModelCurrent = getModel(); 
		if (hasWeaponEquipped() == true) {
			gameModelCurrent.queueAnimation (GameModel.ANIM_SHEATHE);
		}
		
		yield return new WaitForSeconds (0.7f);
		
		
		if (hasMeleeWeaponEquipped()) {
			GetComponent<AudioSource>().clip = MyGameMgr.getInstance().clipSheatheMelee;
			GetComponent<AudioSource>().Play ();
		}
		
		if (gameModelCurrent == getModel()) {
			positionMounts (); //need to reposition mounts in case crossFades are off
		} else {
			print ("game model changed during sheathe!");
		}
		
		updateAnimMoveGroup();
	}
	
	protected void onUnsheathe() {
		StartCoroutine (doUnsheathe());
	}
	
	protected IEnumerator doUnsheathe() {
		GameModel gameModelCurrent = getModel(); 
		
		if (gameModelCurrent == getModel()) {
			positionMounts (); //need to reposition mounts in case crossFades are off
		}
		updateAnimMoveGroup();
		yield return null;
	}
	
	/// <summary>
	/// Sheathed weapons go to the back mount points; otherwise they return to their normal mounts.
	/// </summary>
	protected void positionMounts() {
		if (sheathedWeapons) {
			MountPointConfig.configureMountPoints (getModel().gameObject, MountPointConfig.MountPointMode.BACK);
		} else {
			MountPointConfig.configureMountPoints (getModel().gameObject, MountPointConfig.MountPointMode.NORMAL);
		}
	}
	
	private IEnumerator doPositionMounts() {
		float timeElapsed = 0f;
		bool done = false;
		while (done == false) {
			if (timeElapsed > 0.5f) {
				done = true;
			}
			if (sheathedWeapons) {
				print ("position mounts sheathed: " + getModel().gameObject.name);
				MountPointConfig.configureMountPoints (getModel().gameObject, MountPointConfig.MountPointMode.BACK);
			} else {
				print ("position mounts unsheathed: " + getModel().gameObject.name);
				MountPointConfig.configureMountPoints (getModel().gameObject, MountPointConfig.MountPointMode.NORMAL);
			}
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			yield return null;
		}
	}
	
	/// <summary>
	/// Picks the movement animation group: default, or shield with a shield, when unarmed or
	/// sheathed; sword or sword-and-shield for melee; pistol or gun after a gun-ready animation for
	/// firearms and the Flamethrower; magic for other explosives; default otherwise. Non-gun picks
	/// blend out the gun-ready pose.
	/// </summary>
	public void updateAnimMoveGroup() {
		ItemInstance itemInstance = inventory.getEquippedItem (Inventory.EquipSlot.PRIMARY);
		
		if (itemInstance == null) {
			clearGunReadyAnims();
			gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_DEFAULT);
			if (hasShieldEquipped() == true) {
				print ("****Has shield equipped, using Moveshield Group");
				gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_SHIELD);
			}
		}
		else if (sheathedWeapons) {
			clearGunReadyAnims();
			gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_DEFAULT);
			if (hasShieldEquipped() == true) {
				print ("****Has shield equipped, using Moveshield Group");
				gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_SHIELD);
			}
		} else {
			if (itemInstance.def.attId == Attribute.AttributeId.MELEE) {
				clearGunReadyAnims();
				gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_SWORD);
				if (hasShieldEquipped() == true) {
					gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_SWORD_AND_SHIELD);
				}
			} else if (itemInstance.def.attId == Attribute.AttributeId.PISTOL) {
				gameModel.queueAnimation (GameModel.ANIM_READY_GUN);
				gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_PISTOL);
			} else if (itemInstance.def.attId == Attribute.AttributeId.AUTO_RIFLE) {
				gameModel.queueAnimation (GameModel.ANIM_READY_GUN);
				gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_GUN);
			} else if (itemInstance.def.attId == Attribute.AttributeId.SCOPE_RIFLE) {
				gameModel.queueAnimation (GameModel.ANIM_READY_GUN);
				gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_GUN);
			} else if (itemInstance.def.attId == Attribute.AttributeId.BALLISTICS) {
				gameModel.queueAnimation (GameModel.ANIM_READY_GUN);
				gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_GUN);
			} else if (itemInstance.def.attId == Attribute.AttributeId.EXPLOSIVES) {
				if (itemInstance.def.id == "Flamethrower") {
					gameModel.queueAnimation (GameModel.ANIM_READY_GUN);
					gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_GUN);
				} else {
					clearGunReadyAnims();
					gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_MAGIC);
				}
			} else {
				clearGunReadyAnims();
				gameModel.setCurrentAnimMoveGroup (GameModel.ANIM_GROUP_MOVE_DEFAULT);
			}
		}
	}
	
	protected void clearGunReadyAnims() {
		gameModel.blendOut (GameModel.ANIM_READY_GUN);
	}
	
	/// <summary>
	/// For the player, linkable items get a link on the action panel as soon as they are added.
	/// </summary>
	public void onItemAdded(ItemInstance itemInstance) {
		if (isPlayer() && itemInstance.def.isLinkable()) {
			asPlayer().actionPanel.addLink(itemInstance.def.id);
		}
	}
	
	public void onItemRemoved(ItemInstance itemInstance) {
	}
	
	/// <summary>
	/// Reattaches all equipment. A primary item with a prefab gets its instance data bound before
	/// setWeapon, and the player's mounts move to match the sheathe state.
	/// </summary>
	public virtual void onEquipped(ItemInstance itemInstance, Inventory.EquipSlot slot) {
		updateModelFromInventory();
		
		if (slot == Inventory.EquipSlot.PRIMARY) {
			GameObject goWeapon = itemInstance.getPrefab(); 
			if (goWeapon != null) {
				ActorWeapon weapon = goWeapon.GetComponent<ActorWeapon>();
				weapon.setItemInstanceWeapon (itemInstance, (ItemDefWeapon) itemInstance.def);
				setWeapon (itemInstance.getPrefab());
				if (isPlayer()) {
					positionMounts();
				}
			}
		}
	}
	
	public void onUnequipped(ItemInstance itemInstance) {
		itemInstance.detach();
	}
	
	public virtual void onEquipmentChanged() {
		updateAnimMoveGroup();
	}
	
	/// <summary>
	/// Attaches every equipped item, uses the primary weapon's chain group, and for non-melee
	/// weapons moves an equipped shield prefab to the hidden layer before updating the movement
	/// group.
	/// </summary>
	public void updateModelFromInventory() {
		List<ItemInstance> itemInstances = inventory.getEquippedItems();
		foreach (ItemInstance itemInstance in itemInstances) {
			itemInstance.attach(gameModel);
		}
		
		ItemInstance itemInstance2 = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if (itemInstance2 != null) {
			if (itemInstance2.def.isWeapon()) {
				ItemDefWeapon defWeapon = (ItemDefWeapon) itemInstance2.def;
				getModel().setCurrentAnimChainGroup (defWeapon.animGroupChain);
				
				if (defWeapon.type != ItemDef.ItemType.WEAPON_MELEE) {
					ItemInstance itemInstancePrimary = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
					if (itemInstancePrimary != null) {
						if ((itemInstancePrimary.def.type == ItemDef.ItemType.SHIELD) && (itemInstancePrimary.getPrefab() != null)) {
							itemInstancePrimary.getPrefab().layer = MyGameMgr.LAYER_HIDDEN;
						}
					}
				}
			}
		}
		
		updateAnimMoveGroup();
	}
	
	/// <summary>
	/// Shared scratch for the equipment queries below; each one overwrites it, so it holds only the
	/// last query's item.
	/// </summary>
	protected ItemInstance itemScratch;
	
	/// <summary>
	/// Players have a base of 20, plus the mount's armor bonus while riding; NPCs use their
	/// definition's armor.
	/// </summary>
	public int getPassiveArmorRating() {
		if (isPlayer() == true) {
			int val = 20;
			
			if (isRiding == true) {
				val += (effectRidable.getRidableModel().armorBonus);
			}
			
			return val;
		} 
		
		return asNpc().getNpcDef().armor;
	}
	
	public bool hasWeaponEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.isWeapon()))  {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Shield power times the BLOCK_BONUS factor, e.g. 40 × 1.2 = 48; 0 without a shield.
	/// getParryPower gives half of that for a melee primary.
	/// </summary>
	public int getBlockPower() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
		if ((itemScratch != null) && (itemScratch.def.type == ItemDef.ItemType.SHIELD)) {
			return (int) (itemScratch.def.power * attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.BLOCK_BONUS));
		}
		return 0;
	}
	
	public int getParryPower() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.type == ItemDef.ItemType.WEAPON_MELEE)) {
			return (int) (itemScratch.def.power * 0.5f * attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.BLOCK_BONUS));	
		}
		return 0;
	}

	/// <summary>
	/// -1 means no weapon is equipped, so it differs from an empty weapon at 0.
	/// </summary>
	public int getCurrentWeaponEnergy() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.isWeapon()))  {
			return itemScratch.currentEnergy;
		}
		return -1;
	}	
	
	public bool hasAmmoWeaponEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.isWeapon()) && (itemScratch.def.isAmmoWeapon()))  {
			return true;
		}
		
		return false;
	}
	
	public bool hasStackedWeaponEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.isWeapon()) && (itemScratch.def.stackSize > 1))  {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Ammo weapons count their ammo item in the inventory; other weapons count copies of
	/// themselves, as for stacked throwables.
	/// </summary>
	public int getCurrentWeaponAmmoCount() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.isWeapon()) )  {
			if (itemScratch.def.isAmmoWeapon()) {
				return inventory.getTotalQuantity(currentWeapon.getItemDefWeapon().ammoItem);
			}
			
			return inventory.getTotalQuantity (itemScratch.def.id);
		}
		return 0;
	}
	
	/// <summary>
	/// Only energy weapons below 100 that are not already reloading. The player enters GUN_RELOAD
	/// only when carrying a PowerCell; NPCs refill to 100 at once.
	/// </summary>
	public void reload() {
		if (hasEnergyWeaponEquipped() == true) {
			itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
			if ((itemScratch.currentEnergy < 100) && (combatState != CombatState.GUN_RELOAD)) {
				if (isPlayer()) {
					if (inventory.findItembyId("PowerCell") != null) {
						setCombatState(CombatState.GUN_RELOAD);
					}
				} else {
					itemScratch.currentEnergy = 100;
				} 
			}
		}
	}
	
	/// <summary>
	/// Energy weapons need energy above 0 and ammo weapons need ammo in the inventory; anything
	/// else cannot shoot.
	/// </summary>
	public bool canShootGun() {
		if (hasEnergyWeaponEquipped() == true) {
			itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
			if ((itemScratch.currentEnergy > 0)) {
				return true;
			}
		} else if (hasAmmoWeaponEquipped() == true) {
			if (getCurrentWeaponAmmoCount() > 0) {
				return true;
			}
		}
		
		return false;
	}
	
	public bool hasEnergyWeaponEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.isEnergyWeapon()))  {
			return true;
		}
		
		return false;
	}
	
	public bool hasMeleeWeaponEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.type == ItemDef.ItemType.WEAPON_MELEE))  {
			return true;
		}
		
		return false;
	}
	
	public bool hasRangedWeaponEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.type == ItemDef.ItemType.WEAPON_RANGE))  {
			return true;
		}
		
		return false;
	}
	
	public bool isScopeWeapon() {
		if (currentWeapon == null) {
			return false;
		}
		if (currentWeapon is ActorWeaponRange) {
			ActorWeaponRange awr = (ActorWeaponRange) currentWeapon;
			return awr.allowZoom;
		}
		return false;
	}
	
	public bool hasNaturalWeaponEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if ((itemScratch != null) && (itemScratch.def.attId == Attribute.AttributeId.NATURAL))  {
			return true;
		}
		
		return false;
	}
	
	public bool hasShieldEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
		if ((itemScratch != null) && (itemScratch.def.type == ItemDef.ItemType.SHIELD))  {
			return true;
		}
		
		return false;
	}
	
	public bool hasJetpackdEquipped() {
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.BACK);
		if ((itemScratch != null) && (itemScratch.def.type == ItemDef.ItemType.JETPACK))  {
			return true;
		}
		
		return false;
	}
	
	public bool isStunned() {
		return false;
	}
	
	/// <summary>
	/// Rejects dead targets, self-hits and weapons whose wielder is dead.
	/// </summary>
	public bool verifyHit(ActorWeapon weapon) {
		if (isDead() == true) {
			return false;
		}
		
		if (weapon.actor == this) {
			return false;
		}
		
		if (weapon.actor.isDead() == true) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Knocked down, frozen or dead actors and actors without a current weapon cannot attack.
	/// </summary>
	public bool canAttack() {
		
		if (isKnockedDown() == true) {
			return false;
		}
		
		if (isFrozen ()) {
			return false;
		}
		
		if (isDead() == true) {
			return false;
		}
		
		if (currentWeapon == null) {
			print ("canAttack?: current weapon is null");
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Knocked down for 3 s after the recorded knockdown time.
	/// </summary>
	public bool isKnockedDown() {
		if ((Time.time - timeKnockdown) < 3f) {
			return true;
		}
		
		return false;
	}
	
	public bool isFrozen() {
		if ((stateMgr != null) && (stateMgr.getCurrentStateId() == ActorState.StateId.FREEZE)) {
			return true;
		}
		
		return false;
	}
	
	public virtual void notifyStartDeadRemove() {
	}
	
	public virtual void notifyFinishDeadRemove() {
	}
	
	public bool isInViewWithRaycast(GameActor actor, float maxDistance) {
		return isInViewWithRaycast (actor.myTransform.position, maxDistance);
	}
	
	public float minDotView = 0.85f;
	
	/// <summary>
	/// Passes only if pos is in the minDotView cone, within maxDistance between points 1 unit above
	/// both feet, and no world or activatable collider lies on the line between them.
	/// </summary>
	public bool isInViewWithRaycast(Vector3 pos, float maxDistance) {
		if (isPositionInView(pos, minDotView) == true) {
			tmpPos = pos + Vector3.up;
			tmpPos -= (myTransform.position + Vector3.up);
			if (tmpPos.magnitude > maxDistance) {
				return false;
			}
			if (Physics.Raycast (myTransform.position + Vector3.up, tmpPos.normalized, tmpPos.magnitude, MyGameMgr.layerMaskWorldAndActivatable) == false) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	public bool isInView (GameActor actor) {
		if (actor == null) {
			return false;
		}
		
		return isPositionInView(actor.myTransform.position, minDotView);
	}
	
	/// <summary>
	/// The model counts as ragdolled whenever its animation component is disabled.
	/// </summary>
	public bool isRagdoll() {
		return !gameModel.getModelAnimation().enabled;
	}
	
	public void setRagdoll(bool enableRagdoll, float minDelay) {
		if (gameModel.getModelDef().ragdollDeath == false) {
			return;
		}
		
		StartCoroutine (doSetRagdoll(enableRagdoll, minDelay));
	}
	
	/// <summary>
	/// Waits minDelay, then until grounded. Enabling switches off animation and kinematics.
	/// Recovery happens only if still alive: it snapshots the ragdoll pose, blends back to
	/// animation, plays a knockdown or right-hit reaction, restarts the knockdown timer and makes
	/// the bones kinematic again.
	/// </summary>
	private IEnumerator doSetRagdoll(bool enableRagdoll, float minDelay) {
		yield return new WaitForSeconds (minDelay);
		
		while (controller.isGrounded == false) {
			yield return null;
		}
		
		if (enableRagdoll == true) {
			gameModel.getModelAnimation().enabled = false;
			gameModel.setKinematic(false);
		} else {
			if (hasDied == false) {
				gameModel.boneBlender.captureSnapshot();
				gameModel.boneBlender.animateBlend(gameModel.ragdollBlendTime);

				gameModel.getModelAnimation().enabled = true;
				recordInterruptTime();
				if (gameModel.ragdollBlendKnockdown) {
					gameModel.queueAnimation (GameModel.ANIM_KNOCKDOWN, 0.3f);
				} else {
					gameModel.rewindAnimationByTag (GameModel.hitAnimTagFromDir (AnimConfig.Direction.RIGHT));
					gameModel.queueAnimationByTag (GameModel.hitAnimTagFromDir(AnimConfig.Direction.RIGHT));
				}
				setKnockdownTime(Time.time);
				
				gameModel.setKinematic(true);
			}
		}
	}
	
	/// <summary>
	/// Same switch as the delayed version but immediate, and recovery does not check whether the
	/// actor is alive.
	/// </summary>
	public void setRagdoll(bool enableRagdoll) {
		if (gameModel.getModelDef().ragdollDeath == false) {
			return;
		}
		
		if (enableRagdoll == true) {
			gameModel.getModelAnimation().enabled = false;
			gameModel.setKinematic(false);
		} else {
			gameModel.boneBlender.captureSnapshot();
			gameModel.boneBlender.animateBlend(gameModel.ragdollBlendTime);

			gameModel.getModelAnimation().enabled = true;
			recordInterruptTime();
			if (gameModel.ragdollBlendKnockdown) {
				gameModel.queueAnimation (GameModel.ANIM_KNOCKDOWN, 0.3f);
			} else {
				gameModel.rewindAnimationByTag (GameModel.hitAnimTagFromDir (AnimConfig.Direction.RIGHT));
				gameModel.queueAnimationByTag (GameModel.hitAnimTagFromDir(AnimConfig.Direction.RIGHT));
			}
			setKnockdownTime(Time.time);
			
			gameModel.setKinematic(true);
		}
	}
	
	protected string emoteGroupName;
	
	/// <summary>
	/// Returns the clip length so callers can time the line, or 0 with no clip. The emote group is
	/// stored even for an empty clip name. A model animation named like the clip plays with it;
	/// otherwise audio animators load data by that name and the emote loop starts by name so
	/// stopVoiceDialog can stop it.
	/// </summary>
	public float onVoiceDialog(string clipName, string emoteGroupName) {
		
		this.emoteGroupName = emoteGroupName;
		
		if ((clipName == null) || (clipName == string.Empty)) {
			return 0f;
		}
		
		lastClipName = clipName;

		AudioClip audioClip = DialogDefMgr.getClip (clipName);
		if (audioClip != null) {
			this.GetComponent<AudioSource>().clip = audioClip;
			this.GetComponent<AudioSource>().Play ();
			print ("playing audio clip");
			
			AnimationState animState = getModel().getModelAnimation().GetComponent<Animation>()[clipName];
			if (animState != null) {
				getModel().configureAnim (clipName, 1, WrapMode.Once);
				getModel().queueAnimation (clipName);
			} else {
				AudioAnimator[] audioAnimators = getModel().GetComponentsInChildren<AudioAnimator>();
				for (int i = 0; i < audioAnimators.Length; i++) {
					if (audioAnimators[i].loadAnimationData(clipName) == true) {
						audioAnimators[i].startDialogAnimation();
					} else {
						print ("failed to find load animation data: " + clipName);
					}
				}
				StartCoroutine("playEmotes");
			}
			
			return (audioClip.length);
		} else {
			print ("voice audio clip is null");
			return 0f;
		}
	}
	
	protected string lastClipName;
	
	/// <summary>
	/// Stops audio, blends out the last dialog animation, and stops the emote loop and every audio
	/// animator.
	/// </summary>
	public void stopVoiceDialog() {
		if (GetComponent<AudioSource>().isPlaying == true) {
			GetComponent<AudioSource>().Stop();
		}
		
		if (lastClipName != null) {
			getModel().blendOut(lastClipName);
		}
		
		StopCoroutine("playEmotes");
		AudioAnimator[] audioAnimators = getModel().GetComponentsInChildren<AudioAnimator>();
		for (int i = 0; i < audioAnimators.Length; i++) {
			audioAnimators[i].stopDialogAnimation();
		}
	}
	
	/// <summary>
	/// While the voice audio plays, it queues the group's next animation and waits its length; it
	/// ends when audio stops or no group is found.
	/// </summary>
	protected IEnumerator playEmotes() {
		if (emoteGroupName != null) {
			AnimGroup animGrp = getModel().getModelDef().getGroup (emoteGroupName);
			if (animGrp != null) {
				animGrp.configure (getModel (), 1, WrapMode.Once);
				while (GetComponent<AudioSource>().isPlaying == true) {
					AnimationState animState = getModel().queueAnimation (animGrp.getNextAnim().name);
					yield return new WaitForSeconds(animState.length);
				}
			}
		}
		print ("play emotes finished");
	}
	
	public virtual void onPrefabAttached(PrefabDef prefabDef) {
	}
	
	public virtual void onPrefabDetached(PrefabDef prefabDef) {
	}
}
