/*
 * Drives a non-player actor from spawn to removal. Awake caches components and registers with
 * GameMgr. onGameInit at level ZERO builds the model, rolls a level from the NpcDef, derives
 * attributes, health, mana and starting loot, and at level THREE overwrites these from the saved
 * DataTable. Attack methods are gated by timerAttack and timerMove, which each animation resets
 * from its clip timings. storeData, restoreData, onDeath and notifyStartDeadRemove share the
 * PROP_DEAD and PROP_DEAD_REMOVED flags in the DataTable, and the static listAllNpc is added to
 * once at init and removed from on every destroy path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ******************************************************************************************
// GameActorNpc
// ******************************************************************************************
// Logic for non player actors. These actors have minimal AI.
// Functionality:
//  Health and shields
//  Dead state
//  Equipment swapping
//  Melee and ranged attack animations
//  Track damage taken from players for calculating XP.
public class GameActorNpc : GameActor {
    public bool cannotKill;                              // Invulnerable.
    public bool merchantBuyStolenItems = false;          // Merchant buys stolen items.
    public GameObject prefabGameModel;                   // The game model prefab for this actor.
    public GameObject              dynamicLoot;                        // GameObject used for dynamic loot, usually when a creature dies
    public int                     dynamicLootChance = 100;            // The change of spawning dynamic loot object, after the creature is killed
    public string            npcId = string.Empty;           // Unique Id.
    public string            merchantLootDefId = string.Empty;   // Loot id definition if merchant.
    public float                                  attackInterval = 1f;// Interval between attacks.


    protected string savedPrefabName;     // The prefab name before it becomes unique. This is the prefab type name.
    [HideInInspector]
	protected NpcDef def;                 // The npc definition.

// ---------------------------------------------------------------------------
// createRandomID
// ---------------------------------------------------------------------------
	public string createRandomID() {
		// GetType() gives the runtime type, so subclasses appear under their own type name, and
		// the GUID makes each call distinct even for objects with the same name.
		return gameObject.name + "_" + GetType() + "_" + System.Guid.NewGuid ().ToString ();
	}


// ---------------------------------------------------------------------------
// getSavedPrefabName
// ---------------------------------------------------------------------------
    public string getSavedPrefabName() {
        // Set only when an NpcDef was found during init, just before the object is renamed to the
        // definition's name.
        return savedPrefabName;
    }

// ---------------------------------------------------------------------------
// getWeaponEffectLayerList
// ---------------------------------------------------------------------------
    public override LayerList getWeaponEffectLayerList() {
        return stateMgr.effectLayerList;
    }

// ---------------------------------------------------------------------------
// onGameInitialize
// ---------------------------------------------------------------------------
    public static List<GameActorNpc> listAllNpc = new List<GameActorNpc>();// All Npcs.
    public static string RESOURCE_BASE = "Npc/";

    void Awake() {
        myTransform = transform;
		controller = (CharacterController)gameObject.GetComponent (typeof(CharacterController));
        GameMgr.registerGameBehaviour (this, 0.25f);
        updateFrame = true;
        // Adds an AudioSource when none exists, so the following GetComponent calls never get
        // null.
        if (GetComponent<AudioSource>() == null) {
            gameObject.AddComponent<AudioSource>();
        }
        GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
        GetComponent<AudioSource>().playOnAwake = false;
        maxAttackRange = 2.5f;
        stateMgr = GetComponent<ActorStateMgr>();
    }
    public string getUniqueNpcId() {
        // Built only from npcId, so every instance sharing a definition id gets the same value.
        return "NPC_" + npcId;
    }
    public override void onGameInit(GameBehaviour.InitLevel initLevel) {
        if (initLevel == InitLevel.ZERO) {
            tCam = Camera.main.transform;
            myTransform.parent = null;

            // Create our custom prefab.
            GameObject goGameModel = (GameObject)UnityEngine.Object.Instantiate(prefabGameModel);
            goGameModel.transform.parent = myTransform;
            goGameModel.transform.localPosition = Vector3.zero;
            goGameModel.transform.localRotation = Quaternion.identity;
            gameModel = goGameModel.GetComponentInChildren<GameModel>();

            // Initialize the game model.
            gameModel.initGameModel(this);
            gameModel.configureShaderLOD ();
            gameModel.configureDissolve ();
            // Set the game model list.
            listGameModels.Clear();
            listGameModels.Add(gameModel);
            // Default anims.
            gameModel.setCurrentAnimMoveGroup(GameModel.ANIM_GROUP_MOVE_DEFAULT);

            // Load in the npc definition.
            def = NpcDefMgr.getNpcDef (npcId);
            if (def != null) {
                // Set name.
                savedPrefabName = gameObject.name;
                gameObject.name = def.name;

                // Setup the shield effect for the npc.
                if (shieldPower > 0) {
                    createEnergyShieldObject ();
                }

                // Setup the level.
                level = UnityEngine.Random.Range(def.minLevel, def.maxLevel + 1);
                // Pulls the level toward the player's by autoLevelFactor, with the cast truncating
                // toward zero. Example: roll 4, factor 0.5, player level 10 gives 4 + (int)3.0 =
                // 7; with player level 1 it gives 4 + (int)(-1.5) = 3.
                level += (int)(def.autoLevelFactor * (GameActorPlayer.instance.level - level));
            }
            else {
				print ("*******Error: Cannot find Npc defintion: " + npcId + ", objectName: " + gameObject.name);
            }
            // Attack and move timers.
            timerMove = new ActionTimer(this, 0.3f);
            timerAttack = new ActionTimer(this, attackInterval);
            timerAttack.reset();

            // Attributes.
            for (Attribute.AttributeId i = Attribute.AttributeId.STRENGTH; i <= Attribute.AttributeId.STEALTH_ACTION; i++) {
                attMgr.setAttribute(i, 0);
            }

            for (Attribute.AttributeId i = Attribute.AttributeId.STRENGTH; i <= Attribute.AttributeId.SPIRIT; i++) {
                if (i == Attribute.AttributeId.STRENGTH) {
                    // Integer division. Level 7 gives strength 7/2 - 1 = 2 and every other base
                    // attribute 6; level 1 gives strength max(0, -1) = 0.
                    attMgr.setAttribute(i, Mathf.Max(0, level/2 - 1));
                }
                else {
                    attMgr.setAttribute(i, level - 1);
                }
            }

            // Melee and gun.
            for (Attribute.AttributeId i = Attribute.AttributeId.MELEE; i <= Attribute.AttributeId.SCOPE_RIFLE; i++) {
                // Every skill id from MELEE through SCOPE_RIFLE gets the same value, five below
                // the maximum skill level for this level.
                attMgr.setAttribute(i, MyGameMgr.getMaxSkillLevel(level) - 5);
            }

            // Npc configrable attributes. These override the default level attributes.
            foreach (AttConfig attConfig in def.listAttConfig) {
                attMgr.setAttribute(attConfig.attId, attConfig.val);
            }

            // Create the starting health.
            currentHealth = getMaxHealth();
            setCurrentHealth(currentHealth);
            currentMana = getMaxMana();
            setCurrentMana(currentMana);


            // Register for inventory events.
            inventory.addListener(this);

            // Setup initial inventory.
            LootDef lootDef = LootDefMgr.getLootDef(getNpcDef().lootId);
            if (lootDef != null) {
                // Gold and items come from the loot definition named by the NpcDef; when none is
                // found the inventory stays as it is.
                inventory.setGold(lootDef.generateGold());
                List<string> list = lootDef.generateLootItemDefs();
                foreach (string idDef in list) {
                    ItemDef itemDef = ItemDefMgr.getItemDef(idDef);
                    inventory.addItemInstance(itemDef);
                }
            }
            listAllNpc.Add(this);
        }
        // Initialize myGameObject with information persisted from a previous scene.
        // This happens after game initialize so we can overwrite
        // data manually loaded from the serializer.
        else if (initLevel == InitLevel.THREE) {
            // Replaces the level, position, inventory, attributes, health and mana computed at
            // ZERO with saved values, when a data table exists.
            restoreData ();
            updateAnimMoveGroup ();
        }
    }

// ---------------------------------------------------------------------------
// equipMelee
// ---------------------------------------------------------------------------
    public void equipMelee() {
        // Takes the highest-power melee weapon, keeping the first one on ties because the
        // comparison is strict, and takes the first shield found.
        List<ItemInstance> list = inventory.getAllItems();
        ItemInstance whichWeapon = null;
        ItemInstance whichShield = null;
        float bestWeaponPower = -9999;
        foreach (ItemInstance instance in list) {
			if (instance.def.isWeapon() && instance.def.type == ItemDef.ItemType.WEAPON_MELEE) {
                if (instance.def.power > bestWeaponPower) {
                    whichWeapon = instance;
                    bestWeaponPower = instance.def.power;
                }
			} else if (instance.def.type == ItemDef.ItemType.SHIELD) {
				if (whichShield == null) {
					whichShield = instance;
				}
			}
        }
        // A shield is equipped only alongside a melee weapon; with no melee weapon nothing
        // changes.
        if (whichWeapon != null) {
            equipItem(whichWeapon);
			if (whichShield != null) {
				equipItem(whichShield);
			}
        }
    }

// ---------------------------------------------------------------------------
// equipRanged
// ---------------------------------------------------------------------------
    public void equipRanged() {
        // Melee weapon and shield are removed first, so if no ranged weapon is found the actor is
        // left with neither.
        if (hasMeleeWeaponEquipped()) {
            inventory.unequip(Inventory.EquipSlot.PRIMARY);
        }
        if (hasShieldEquipped()) {
            inventory.unequip(Inventory.EquipSlot.SHIELD);
        }
        List<ItemInstance> list = inventory.getAllItems();
        ItemInstance whichWeapon = null;
        float bestWeaponPower = -9999;
        foreach (ItemInstance instance in list) {
            if (instance.def.isWeapon() && instance.def.type == ItemDef.ItemType.WEAPON_RANGE) {
                if (instance.def.power > bestWeaponPower) {
                    whichWeapon = instance;
                    bestWeaponPower = instance.def.power;
                }
            }
        }
        if (whichWeapon != null) {
            equipItem(whichWeapon);
        }
    }



// ---------------------------------------------------------------------------
// onDeath
// ---------------------------------------------------------------------------
    public override void onDeath() {
        // 2-13-13: hasDied is set to true when the health is set to zero. We cannot
        // use the returned value of setCurrentHealth() because the health can be set via
        // Attribute.setAttributeType() that calls GameActor.onAttributeChange(), which
        // calls setCurrentHealth().
        bool isGameplayDeath = false;
        // PROP_DEAD is written by storeData for a dead actor. When it is already set, this call is
        // replaying a saved death on load, so sound, experience, quests and effects are skipped.
        if (!getDataTable().getBool(GameActor.PROP_DEAD, false)) {
            isGameplayDeath = true;
        }
        print ("is gameplay death: " + isGameplayDeath);

        // Remove the shield. This is necessary for monsters because Ragdoll will move
        // the shield from the npc and it will continue to execute game code.
        shieldPower = 0;

        // Ragdoll deaths need a free root body: the joint is destroyed and constraints cleared
        // before the ragdoll is enabled.
        if (gameModel.getModelDef().ragdollDeath) {
            // Remove the character joint if it exists so Ragdoll can work with a true kinematic root body.
            CharacterJoint joint = gameModel.getRootRigidbody().gameObject.GetComponent<CharacterJoint>();
            if (joint != null) {
                Destroy (joint);
            }
            // Must have unconstrained rigidbodies for ragdoll to work.
            gameModel.getRootRigidbody().constraints = RigidbodyConstraints.None;
            setRagdoll(true);
			if (isGameplayDeath) {
				SoundPoolMgr.instance.getSoundPoolCombatSource(gameModel.combatSourcePoolId).playPoolClip(gameObject, SoundPoolCombatSource.EventId.DIE);
			}
        }
        else if (isGameplayDeath) {
			// Uses the model's death animation group when it has one, picking its next clip;
			// otherwise it queues the single clip named ANIM_DEATH.
			if (gameModel.getModelDef().hasGroup(GameModel.ANIM_DEATH)) {
				string animName = gameModel.getModelDef().getGroup(GameModel.ANIM_DEATH).getNextAnim().name;
				gameModel.queueAnimation(animName);
				print ("Death anim: " + animName);
			} 
			else {
				gameModel.queueAnimation(GameModel.ANIM_DEATH);
			}
        }
        else if (gameModel.getModelAnimation()[GameModel.ANIM_DEATH] != null) {
            gameModel.getModelAnimation().Play (GameModel.ANIM_DEATH);
            gameModel.getModelAnimation()[GameModel.ANIM_DEATH].normalizedTime = 1.0f;
        }
        
        if (isGameplayDeath) {
            // If the player actually killed the character then give credit, display message, and add xp..
			if (playerDamageTotal > 0 && gameObject.layer == MyGameMgr.LAYER_ENEMY) {
			    float xpKill = MyGameMgr.calcXpNpcKill(GameActorPlayer.instance.level, level, MyGameMgr.getBaseKillXpValue(GameActorPlayer.instance.level));
                // The XP_BONUS attribute is applied as a multiplier on the computed kill
                // experience.
                GameActorPlayer.instance.addXP(xpKill * GameActorPlayer.instance.attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.XP_BONUS));
                LogMgr.log(MyGameMgr.LOG_COMBAT, gameObject.name + " died, hits to kill: " + listTimeHit.Count);
                // Let other actors know that this actor is dead. This causes the actors to switch to attack ready state.
                // CAREFUL: This is actor is in this state too.
                stateMgr.callForHelp();
                GameActorPlayer.instance.achievementMgr.onNpcKilled(npcId);
            }
            GameActorPlayer.instance.achievementMgr.incrementAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, npcId));
            GameActorPlayer.instance.questMgr.onNpcKilled(npcId);
            createDeathEffect ();
		}
        GameUtil.disableAllParticleEffects (getModel ().gameObject);
        // Moving the whole hierarchy to the dead layer happens after all death handling, including
        // the ragdoll setup above.
        GameUtil.setLayerRecursively (gameObject, MyGameMgr.LAYER_DEAD);
		ActorStateMgr actorStateMgr = GetComponent<ActorStateMgr> ();
		if (actorStateMgr != null) {
			actorStateMgr.readyState (ActorState.StateId.DEAD);
		}
        // Clear target if this actor is currently the target.
        if (GameActorPlayer.instance.actorTarget == this) {
            GameActorPlayer.instance.clearTarget();
        }

        // When a death effect prefab is set, the actor object is destroyed right away.
        if (prefabDeathEffect != null) {
            Destroy (gameObject);
        }

    }

// ---------------------------------------------------------------------------
// OnDestroy
// ---------------------------------------------------------------------------
    void OnDestroy() {
        // Keeps the static list and GameMgr registration from holding destroyed objects.
        listAllNpc.Remove(this);
        GameMgr.unregisterGameBehaviour (this);
    }

// ---------------------------------------------------------------------------
// onSceneChange
// ---------------------------------------------------------------------------
    public override void onSceneChange() {

        // NPC objects are persistent, and non-persistent clear their save data.
        if (getNpcDef().isUnique) {
            getDataTable().persistent = true;
        }
        else {
            getDataTable().persistent = false;
        }
        inventory.clear();
        gameModel.removeModelCustomizations();
    }

// ---------------------------------------------------------------------------
// onRemove
// ---------------------------------------------------------------------------
    public void onRemove() {
        // NPC objects are persistent, and non-persistent clear their save data.
        getDataTable().persistent = false;
        // Same cleanup as a scene change, but the data is never kept and the object is destroyed
        // at once.
        inventory.clear();
        gameModel.removeModelCustomizations();
        listAllNpc.Remove(this);
        GameMgr.unregisterGameBehaviour (this);
        Destroy(gameObject);
        
		// Shadow casters are refreshed only when a ShadowMgr instance exists.
		if (ShadowMgr.instance != null) {
			ShadowMgr.instance.updateShadowCasters();
		}
    }

// ---------------------------------------------------------------------------
// getNpcDef
// ---------------------------------------------------------------------------
    public NpcDef getNpcDef() {
        return def;
    }

// ---------------------------------------------------------------------------
// isMerchant
// ---------------------------------------------------------------------------
    public bool isMerchant() {
        // Merchant status comes only from merchantLootDefId, not from the NpcDef.
        if (Util.isValid (merchantLootDefId)) {
            return true;
        }
        return false;
    }
// ---------------------------------------------------------------------------
// isTrainer
// ---------------------------------------------------------------------------
    public bool isTrainer() {
        // Trainer status comes from the definition, so it requires def to be loaded.
        if (getNpcDef().listTrainingConfig.Count > 0) {
            return true;
        }
        return false;
    }

// ---------------------------------------------------------------------------
// onAttack
// ---------------------------------------------------------------------------
    public override void onAttack() {
        if (hasDied) {
            print ("onAttack called, but we are dead");
            // Pushes the attack timer so far out that it stays not ready, stopping further attack
            // attempts after death.
            timerAttack.resetWithInterval (100000);
            return;
        }

		// All attacks are rate-limited here; doMeleeAttack and doRangedttack re-arm the timer from
		// their animation timings.
		if (! timerAttack.isReady()) {
			return;
		}
        
        // Melee is checked before ranged; a weapon of neither kind leads to no attack.
        if (currentWeapon != null) {
            if (hasMeleeWeaponEquipped()) {
                doMeleeAttack();
            }
            else if (hasRangedWeaponEquipped()) {
                doRangedAttack();
            }
        }
        else {
            print ("current weapon is null, can't attack");
        }
    }

// ---------------------------------------------------------------------------
// doMeleeAttack
// ---------------------------------------------------------------------------
    protected void doMeleeAttack() {
        // queueChain returns the animation config through the out parameter, and its finishTime
        // and releaseTime drive the timings below.
        lastAttackAnimState = gameModel.queueChain (out lastAttackAnimConfig);
        // The next attack is allowed after the clip finishes plus a random variance of
        // attackInterval.
        timerAttack.resetWithInterval(lastAttackAnimConfig.finishTime + GameUtil.getRandomVariance (attackInterval, 1));
        // The hit is triggered at the clip's releaseTime rather than at the start of the
        // animation.
        startMeleeAttack (lastAttackAnimConfig.releaseTime);
        // Movement stays blocked one second past the clip's end. Example: finishTime 1.2 holds the
        // actor in place for 2.2 seconds.
        timerMove.resetWithInterval(lastAttackAnimConfig.finishTime + 1);
        recordAttackTime ();
    }

// ---------------------------------------------------------------------------
// doRangedAttack
// ---------------------------------------------------------------------------
    protected void doRangedAttack() {
        if (hasNaturalWeaponEquipped()) {
            // Only natural weapons start a ranged attack here, with no aim clip and the special
            // range animation group; recordAttackTime below runs either way.
            StartCoroutine(doRangedttack(null, ItemDefWeapon.ANIM_GROUP_RANGE_SPECIAL));
        }
        recordAttackTime ();
    }

// ---------------------------------------------------------------------------
// startShootingGun
// ---------------------------------------------------------------------------
    public void startShootingGun() {
        if (hasDied) {
            return;
        }
        if (! hasRangedWeaponEquipped()) {
            return;
        }
        setCombatState (CombatState.GUN_SHOOT);
        // The gun clip is set to loop, so it keeps playing until stopShootingGun leaves GUN_SHOOT
        // and onLeaveCombatState blends it out by this config's name.
        lastAttackAnimConfig = gameModel.getModelDef().getGroup (ItemDefWeapon.ANIM_GROUP_GUN).getNextAnim ();
        gameModel.configureAnim (lastAttackAnimConfig.name, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Loop);
        lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name);
    }

// ---------------------------------------------------------------------------
// stopShootingGun
// ---------------------------------------------------------------------------
    public void stopShootingGun() {
        setCombatState (CombatState.GUN_IDLE);
    }

// ---------------------------------------------------------------------------
// doRangedttack
// ---------------------------------------------------------------------------
    protected IEnumerator doRangedttack(string aimAnimName, string shootAnimGroupName) {
        currentWeapon.onReady ();
        // Aim anim.
        if (aimAnimName != null) {
            // With a null aim clip this block is skipped and the coroutine never yields, so
            // StartCoroutine runs it to the end at once.
            float timeWait;
            gameModel.GetComponent<Animation>().Rewind (aimAnimName);
            gameModel.queueAnimation(aimAnimName, 0.05f);
            // The wait ends 0.3 seconds before the aim clip finishes and is clamped at zero.
            // Example: a 1.0 second clip waits 0.7 seconds, with both timers set to 2.7.
            timeWait = gameModel.getAnimationLength (aimAnimName) - 0.3f;
            if (timeWait < 0.0f) {
                timeWait = 0.0f;
            }
            // Both timers are set beyond the wait so no new attack or move starts while aiming.
            timerAttack.resetWithInterval(timeWait + 2.0f);
            timerMove.resetWithInterval(timeWait + 2.0f);
            yield return new WaitForSeconds(timeWait);
            }
        recordAttackTime ();
        // Shoot anim.
        lastAttackAnimConfig = gameModel.getModelDef().getGroup (shootAnimGroupName).getNextAnim ();
        // The shoot clip plays once on the attack layer, and timers are re-armed two seconds past
        // its finish.
        lastAttackAnimConfig.configure (gameModel.getModelAnimation (), GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
        lastAttackAnimState = gameModel.queueAnimation (lastAttackAnimConfig.name);
        timerAttack.resetWithInterval (lastAttackAnimConfig.finishTime + 2.0f);
        timerMove.resetWithInterval(lastAttackAnimConfig.finishTime + 2.0f);
        // Invoke calls startRangedAttack by name after releaseTime, so the projectile fires at the
        // release frame.
        Invoke ("startRangedAttack", lastAttackAnimConfig.releaseTime);
    }

// ---------------------------------------------------------------------------
// onLeaveCombatState
// ---------------------------------------------------------------------------
    protected override void onLeaveCombatState(CombatState state) {
        if (state == CombatState.GUN_SHOOT) {
            // Fades out the looping gun clip from startShootingGun when the actor stops shooting.
            gameModel.blendOut (lastAttackAnimConfig.name);
        }
    }


// ---------------------------------------------------------------------------
// notifyStartDeadRemove
// ---------------------------------------------------------------------------
    public override void notifyStartDeadRemove() {
        // Clear target if this actor is currently the target.
        if (GameActorPlayer.instance.actorTarget == this) {
            GameActorPlayer.instance.clearTarget();
        }

        // Do this in advance to prevent others from overwriting the data.
        inventory.clear();
        gameModel.removeModelCustomizations();
        DataTable dataTable = getDataTable();
        if (dataTable == null) {
            LogMgr.log(MyGameMgr.LOG_DATA, "data table is null for game object: " + gameObject.name);
            return;
        }
        // The table is cleared before the marker is written, so PROP_DEAD_REMOVED is its only
        // entry; restoreData then destroys the actor on load, and storeData leaves the marker
        // untouched.
        dataTable.clear();
        dataTable.setBool(GameActor.PROP_DEAD_REMOVED, true);
        // A unique actor keeps this removal marker across scenes; others drop it.
        dataTable.persistent = getNpcDef().isUnique;
    }
// ---------------------------------------------------------------------------
// notifyFinishDeadRemove
// ---------------------------------------------------------------------------
    public override void notifyFinishDeadRemove() {
        // Clear target if this actor is currently the target.
        if (GameActorPlayer.instance.actorTarget == this) {
            GameActorPlayer.instance.clearTarget();
        }
        listAllNpc.Remove(this);
        // The object is destroyed one second later, after leaving the list immediately.
        Destroy (gameObject, 1);
    }

// ---------------------------------------------------------------------------
// onMoveStateChange
// ---------------------------------------------------------------------------
    public override void onMoveStateChange(Actor.MoveState moveStateOld, Actor.MoveState moveStateNew) {
        if (moveStateNew == Actor.MoveState.STRAFE_LEFT) {
            // Strafing and moving back run at 40% of base speed. Example: base 5 gives 2.
            speed = calcBaseSpeed() * 0.4f;
        } else if (moveStateNew == Actor.MoveState.STRAFE_RIGHT) {
            speed = calcBaseSpeed() * 0.4f;
        } else if (moveStateNew == Actor.MoveState.MOVE_BACK) {
            speed = calcBaseSpeed() * 0.4f;
        } else if (moveStateOld == Actor.MoveState.HIBERNATE) {

            hibernate = false;
			gameModel.queueAnimation(GameModel.ANIM_EMERGE);
			if (gameModel.getModelAnimation()[GameModel.ANIM_EMERGE] != null) {
				// Attacks and moves wait at least the emerge clip's length, and only when that
				// clip exists.
				timerAttack.setMinDelayFromNow(gameModel.getModelAnimation()[GameModel.ANIM_EMERGE].length);
				timerMove.setMinDelayFromNow(gameModel.getModelAnimation()[GameModel.ANIM_EMERGE].length);
			}

            if (prefabEmergeHibernate != null) {
                GameObject go = (GameObject)Instantiate(prefabEmergeHibernate);
                go.transform.position = gameModel.transform.position;
            }
            if (camShakeEmerge != Vector2.zero) {
                // The camera shake is skipped when camShakeEmerge is zero; its x and y are passed
                // as the two shake values.
                CameraMgr.instance.shakeCamera (myTransform.position, camShakeEmerge.x, camShakeEmerge.y);
            }
            speed = calcBaseSpeed();
        }
        else {
            speed = calcBaseSpeed();
        }
    }

// ---------------------------------------------------------------------------
// restoreData()
// ---------------------------------------------------------------------------
    public void restoreData() {
        // Without a data table the freshly initialized values are kept.
        if (! hasDataTable ()) {
            return;
        }
        print ("Npc restore data: " + ID);
        DataTable dataTable = getDataTable();

        // Check if the npc was unique and removed.
        if (dataTable.getBool(PROP_DEAD_REMOVED)) {
            inventory.clear();
            listAllNpc.Remove (this);
            Destroy(gameObject);
            return;
        }

        level = dataTable.getInt(PROP_LEVEL);
        myTransform.position = dataTable.getVector3(PROP_POSITION);
        // Only yaw is saved, so the restored rotation is upright around the Y axis.
        myTransform.rotation =Quaternion.Euler(0, dataTable.getFloat(PROP_FACING), 0);

        inventory.loadData(dataTable);
        attMgr.loadData (dataTable);

        // Health and mana are set after the inventory and attributes are loaded.
        setCurrentHealth (dataTable.getInt(PROP_CURRENT_HEALTH));
        setCurrentMana (dataTable.getInt(PROP_CURRENT_MANA));
    }

// ---------------------------------------------------------------------------
// onGameSave()
// ---------------------------------------------------------------------------
    public override void onGameSave() {
        storeData();
    }

// ---------------------------------------------------------------------------
// storeData()
// ---------------------------------------------------------------------------
    public void storeData() {
        DataTable dataTable = getDataTable();
        if (dataTable == null) {
            return;
        }
        // Returning here keeps the removal marker from being cleared and overwritten.
        if (dataTable.getBool(PROP_DEAD_REMOVED)) {
            return;
        }
        print ("Npc saving data: " + ID);
        // Clearing first means only the values written below stay in the table.
        dataTable.clear();

        dataTable.setInt(PROP_LEVEL, level);
        dataTable.setInt(PROP_CURRENT_HEALTH, currentHealth);
        dataTable.setInt(PROP_CURRENT_MANA, currentMana);
        dataTable.setVector3(PROP_POSITION, myTransform.position);
        dataTable.setFloat(PROP_FACING, myTransform.eulerAngles.y);
        inventory.saveData(dataTable);
        attributeMgr.saveData(dataTable);
        if (this.isDead ()) {
            // This flag is what onDeath reads on a later load to tell a replayed death from a
            // gameplay death.
            getDataTable().setBool(PROP_DEAD, true);
        }

    }

// ---------------------------------------------------------------------------
// OnDrawGizmos
// ---------------------------------------------------------------------------
    void OnDrawGizmos() {
        Gizmos.color = Color.red;
        // In the editor, draws a ray one unit above the actor along its facing and a unit cube at
        // its position.
        Gizmos.DrawRay(transform.position + Vector3.up, transform.forward);
        Gizmos.DrawCube(transform.position, Vector3.one);
    }
}
