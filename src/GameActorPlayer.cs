/*
 * Runs the single player character, turning stick, swipe, button and mouse input into movement,
 * combat-state changes and attacks. It keeps three body models (first person, third person and an
 * equipment model) in step with the appearance settings. Start registers the object with GameMgr.
 * The onFrame, onUpdate and onGameTick overrides split the work: onFrame handles input, climbing
 * and movement; onUpdate handles combat timers and weapon sheathing; onGameTick handles
 * regeneration, encumbrance and effects. An attack runs from onActionAttack through onAttack into
 * per-weapon methods and coroutines that set combatState, and
 * onEnterCombatState/onLeaveCombatState apply the side effects of each transition. onGameSave and
 * onGameLoad read and write the same data-table keys, and OnLevelWasLoaded restores a saved mount,
 * a link target and camera culling after every scene load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameActorPlayer : GameActor
{
    /// <summary>
    /// Static handle to the player, set in Awake and again at init level ONE, so code such as
    /// updateGuiIcons and createModels can reach the live object through the class.
    /// </summary>
    public static GameActorPlayer instance;
	/// <summary>
	/// Scene name written by setWorldLocation and onGameLoad and saved by onGameSave; canFastTravel
	/// looks it up to apply the scene's own fast-travel rule.
	/// </summary>
	public string				currentScene;
	public AnimatedButton	    attackButton;
	/// <summary>
	/// Fetched from attackButton in Start. Looking by swiping on the attack button is switched off
	/// with a melee weapon and on for ranged weapons, vehicle weapons, and blocking or parrying.
	/// </summary>
	protected BtnSwipeLook      attackBtnSwipeLook;
	public SimplePushInstantButton    jumpButton;
	public SimplePushButton    specialButton;
	public SimpleGUIElement    magicButton;
	public SimpleGUIElement	    camModeButton;
	/// <summary>
	/// Last state passed to onActionAttack. updateCombatState and the aim and shoot coroutines poll
	/// it every frame, so a release or BTN_NONE is what ends an aim or firing loop.
	/// </summary>
	public SimpleButton.ButtonState attackBtnState;
	public GuiAmmoStatus		ammoStatus;
	public ActionPanel		    actionPanel;
	/// <summary>
	/// Current target used by faceTargetPos, isMyTarget and the aim loops; onUpdate keeps weapons
	/// drawn while it sits on the enemy layer. It is cleared on level load and on death.
	/// </summary>
	public GameActor			actorTarget;
	public AudioListener		audioListener;
	/// <summary>
	/// The three models built by createModels; gameModel always refers to one of them, chosen by
	/// setActiveModel.
	/// </summary>
	protected GameModelPlayer 	gameModelFirst;
	protected GameModelPlayer 	gameModelThird;
	protected GameModelPlayer 	gameModelEquip;
	protected Camera 			camMain;
	protected VirtualStick	    stick;
	/// <summary>
	/// Child of the player created in Awake at cameraOffset; the first-person model is parented
	/// under it, or under the VR right eye.
	/// </summary>
	protected Transform 		tCamControl;

	// appearance
	public bool					isMale;
	protected string			baseModel;
	protected string			headModel;
	protected string			profession;
	protected int				indexCustomBeard;
	protected int				indexCustomHair;
	protected int				indexFace;
	protected int				indexFaceDetail;
	protected Color				colorHair;
	protected Color				colorSkin;

	protected SwipeLook			swipeLook;

	/// <summary>
	/// Restored by onLeaveSwim; onEnterSwim replaces it with -0.2 so the player barely sinks in
	/// water.
	/// </summary>
	public	static float		DEFAULT_GRAVITY 							= -15f;
	/// <summary>
	/// baseSpeed falls back to this when a vehicle special ends and the player is no longer riding.
	/// </summary>
	public	static float		DEFAULT_MOVE_SPEED							= 5.7f;
	/// <summary>
	/// Starting and reset field of view for the zoomIn coroutine.
	/// </summary>
	public	static float		DEFAULT_FOV									= 60f;
	public	Vector3				cameraOffset								= new Vector3(0f, 1.5f, 0f);
	public	float				rotationalDamping							= 10.0f;
	public	float				positionDamping								= 10.0f;
	public	float				camDistanceThirdPerson						= 1.2f;
	public	float				camHeightThirdPerson						= 0.3f;
	public	float				camOffsetShoulder							= 0.5f;
	public	float				camDistanceWeaponThirdPerson				= 1.2f;
	public	float				camHeightWeaponThirdPerson					= 0.3f;
	public	float				camOffsetShoulderWeapon						= 0.5f;
	public	float				autoTargetRange								= 5.0f;
	public	static string		SIMPLE_PLAYER_MODEL							= "characterSimple";
	/// <summary>
	/// Indexed by reputation/100. With reputation clamped to 0..1000 the index runs 0..10, which
	/// covers all 11 entries: 350 gives index 3, "Neutral", and 1000 gives index 10, "Legendary".
	/// </summary>
	public 	static string[]		ReputationDesc								= new string[] { "Villainous", "Wicked", "Criminal", "Neutral", "Respected", "Benevolent", "Honorable", "Chivalrous", "Noble", "Heroic", "Legendary" };
	/// <summary>
	/// Data-table keys used on both sides of save and load. A key changed on only one side makes
	/// onGameLoad fall back to its default for that value.
	/// </summary>
	public 	static string		PROP_CURRENT_SCENE							= "CurrentScene";
	public	static string		PROP_IS_MALE 								= "IsMalePlayer";
	public 	static string		PROP_BASE_MODEL 							= "BaseModel";
	public 	static string		PROP_HEAD_MODEL 							= "HeadModel";
	public 	static string		PROP_PROFESSION 							= "Profession";
	public 	static string		PROP_CUSTOM_BEARD							= "CustomBeard";
	public 	static string		PROP_CUSTOM_HAIR							= "CustomHair";
	public 	static string		PROP_HAIR_COLOR								= "HairColor";
	public 	static string		PROP_SKIN_COLOR								= "SkinColor";
	public 	static string		PROP_FACE									= "Face";
	public 	static string		PROP_FACE_DETAIL							= "FaceDetail";
	public 	static string		PROP_EYE_COLOR								= "EyeColor";
	public 	static string		PROP_RIDE_EFFECT_ID							= "RideEffectId";
	public 	static string		PROP_RIDE_EFFECT_DATA						= "RideEffectData";
	public 	static string		PROP_REPUTATION								= "Reputation";
	public 	static string		PROP_IAP_CURRENCY							= "IapCurrency";
	public QuestMgr questMgr { get; set; }
	public AchievementMgr achievementMgr { get; set; }
	public TalentMgr talentMgr { get; set; }
	protected Color colorEyes = Color.gray;

	// Layers
	protected LayerList			effectLayerList			= new LayerList();

	// specials
	public float				timeLastSpecial			= -9999f;
	public float				timeLastVehicalSpecial	= -9999f;
	protected float				maxDetectHiddenRange	= 15f;

	protected void Awake()
	{
		// Caps the frame rate at 60 for the whole application, because the setting is global.
		Application.targetFrameRate = 60;

		instance 					= this;
		myTransform 				= transform;
		controller 					= (CharacterController)gameObject.GetComponent(typeof(CharacterController));

		achievementMgr = GetComponent<AchievementMgr>();
		
		camMain 					= Camera.main;
		tCam 						= camMain.transform;

		// setup camera control
		GameObject objCamControl 	= new GameObject("CamControl");
		tCamControl 				= objCamControl.transform;
		tCamControl.parent 			= myTransform;
		tCamControl.localPosition 	= cameraOffset;
		tCamControl.localRotation 	= Quaternion.identity;

		// create singletons
        new CameraMgr(camMain);

		timerMove 					= new ActionTimer(this, 0.2f);

		combatState 				= CombatState.NONE;

        questMgr = GetComponent<QuestMgr>();
		talentMgr = GetComponent<TalentMgr>();

		// Hides LAYER_HIDDEN from the main camera; setActiveModel moves every inactive body model
		// onto that layer, and this is what keeps those models out of view.
		MyGameMgr.cullLayer(camMain, MyGameMgr.LAYER_HIDDEN);
	}

	public override string generateID()
	{
		return "Player";
	}

	protected	float timeNextTargetCheck = 0f;
	protected float timeLastAttackActivated = 0f;
	/// <summary>
	/// One RaycastHit shared by the obstacle ray in onUpdate and the climb ray in onFrame; each
	/// caller reads it right after its own cast.
	/// </summary>
	private  RaycastHit hitInfo;

	protected int reputation;
	protected int iapCurrency;
	protected int hunger;

	protected void Start()
	{
		// Register for updates
		GameMgr.registerGameBehaviour(this, 0.1f);
		// Lets the frame-level hook run in addition to the registered update; onFrame carries the
		// input and movement work.
		updateFrame							= true;

		// Looks up a scene object named exactly "SwipeLook"; if it is absent, Find returns null
		// and Start fails at this line.
		swipeLook = GameObject.Find("SwipeLook").GetComponent<SwipeLook>();

		attackBtnSwipeLook = attackButton.GetComponent<BtnSwipeLook>();
		BtnSwipeLook btnBlockSwipelook = magicButton.GetComponent<BtnSwipeLook>();
		btnBlockSwipelook.setEnableLook(true);
	}

	protected void OnLevelWasLoaded()
	{
		// Clears vertical speed, move direction and grounded time so a fall or jump in progress
		// does not carry over into the newly loaded scene.
		moveY 				= 0f;
		moveDir 			= Vector3.zero;
		timeLastGrounded 	= Time.time;

		// clear various lists
		listTimeAttack.Clear();
		listTimeHit.Clear();
		listTimeInterrupt.Clear();

        clearTarget();
		clearAutoMove();

		// clear game tip
		MyGameMgr.getInstance().txtGameTip.enabled = false;

		print("OnEnable GameActorPlayer, currentScene "+currentScene+" loaded: "+Application.loadedLevelName + " globalState: "+MyGameMgr.globalState);

		// game play has been started, so configure the GUI
		if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY)
		{
			GuiFadeMgr.instance.fadeIn(0.3f, 1f, gameObject);

			// Runs before updateGuiIcons so the class special talent already exists when the GUI
			// is shown.
			ensureProfessionSpecialAbility();
			SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			updateGuiIcons(true);

			// load up other prefabs (easier to do this at level load)
			MyGameMgr.getInstance().initGlobalPrefabs();

			// if we're riding but can't ride here, dismount
			if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride &&
				canRideHere() == false)
			{
				dismount();
			}

			// onGameSave clears the table and writes the ride keys only while riding, so hasKey
			// here tells whether a mount was saved and needs to be recreated.
			DataTable t = getDataTable();
			if (t.hasKey(PROP_RIDE_EFFECT_ID))
			{
				string	rideActorId = t.getString(PROP_RIDE_EFFECT_ID);
				string	rideActorData = t.getString(PROP_RIDE_EFFECT_DATA);
				print("Restore ride effect: "+rideActorId);
				createGameEffect(rideActorId, 1, rideActorData, 0f, 0);
			}

			// handle traveling between locations in the same scene, with linkTarget options
			if (GameConfig.linkToTarget == true)
			{
				print("linking to target: "+GameConfig.linkTargetName);
				GameObject go = GameObject.Find(GameConfig.linkTargetName);
				if (go != null)
				{
					myTransform.position = go.transform.position;
					myTransform.rotation = go.transform.rotation;
					CameraMgr.instance.cameraMode.onReset();
					print("setting player position to target: "+go.name);
				}
				else
				{
					print("could not find link target: "+GameConfig.linkTargetName);
				}
				GameConfig.clearLinkTarget();
			}

			if (isRiding && getEffectRidable().isPersistent())
			{
				GameEffectRidablePersistent ridablePersistent = (GameEffectRidablePersistent)getEffectRidable();
				ridablePersistent.notifyPersistentReady();
			}

			ammoStatus.updateStatus(true);

			// outdoors levels get image effect
			SceneInfo sceneInfo = GameConfig.getSceneInfo(Application.loadedLevelName);
			if (sceneInfo != null)
			{
				if (sceneInfo.isOutdoors && MyGameMgr.optionGraphicsQuality >= GameMgr.HIGH_QUALITY)
				{
				    MyGameMgr.getInstance().objImageEffectMgr.SendMessage("onEnableSunShafts");
				}
				else
				{
				    MyGameMgr.getInstance().objImageEffectMgr.SendMessage("onDisableSunShafts");
				}
			}
			else
			{
				MyGameMgr.getInstance().objImageEffectMgr.SendMessage("onDisableSunShafts");
			}
		}

		// Snaps the look camera back behind the player and drops any leftover swipe input from the
		// previous scene.
		if (swipeLook)
		{
			swipeLook.setInitialCameraPosition(true);
			swipeLook.clearLook();
		}

        // cull layers if possible
		layerCull = (LayerCullConfig)FindObjectOfType(typeof(LayerCullConfig));

		updateViewFactor();
	}

	protected LayerCullConfig layerCull;

	private int nearbyEnemies;
	private int nearbyFriendly;
	private int nearbyMaxLevel;

	/// <summary>
	/// Applies the scene's culling config, or the default culling when the scene has none, and then
	/// scales the far clip plane by VIEW_FACTOR. The background colour matches the fog colour so
	/// the area beyond the far plane blends into the fog.
	/// </summary>
	public void updateViewFactor()
	{
		if (layerCull)
		{
			layerCull.configureCulling(CameraMgr.instance.camMain);
		}
		else
		{
			LayerCullConfig.setDefaultCulling(CameraMgr.instance.camMain);
		}
		CameraMgr.instance.camMain.farClipPlane *= MyGameMgr.VIEW_FACTOR;
		CameraMgr.instance.camMain.backgroundColor = RenderSettings.fogColor;
	}

	/// <summary>
	/// Gives the profession's special talent one rank if the player lacks it, so doSpecial can find
	/// a current talent level. Nothing happens when profession is empty or invalid.
	/// </summary>
	protected void ensureProfessionSpecialAbility()
	{
		if (Util.isValid(profession))
		{
			CharClassDef cDef = ClassDefMgr.getCharClassDef(profession);
			if (talentMgr.hasTalent(cDef.special) == false)
			{
				talentMgr.increaseTalentRank(cDef.special);
			}
		}
	}

	/// <summary>
	/// Returns false while swimming, in combat or climbing, when the current scene's info disallows
	/// fast travel, or when the world light mode is indoor. A scene with no info and no LightMgr
	/// allows travel.
	/// </summary>
	public bool canFastTravel()
	{
		if (isSwimming)
		{
			return false;
		}

		if (isInCombat())
		{
			return false;
		}

		if (isClimbing)
		{
			return false;
		}

		if (GameConfig.getSceneInfo(currentScene) != null)
		{
			if ( ! GameConfig.getSceneInfo(currentScene).allowFastTravel)
			{
				return false;
			}
		}

		if (LightMgr.instance != null)
		{
			if (LightMgr.instance.worldLightMode == LightMgr.WorldLightMode.INDOOR)
			{
				return false;
			}
		}

		return true;
	}

	public void	onFadeInStart()
	{
	}

	public void onFadeInComplete()
	{
		// The GUI texture camera is only needed while the fade runs, so it is turned off once the
		// fade-in completes.
		GuiFadeMgr.instance.disableGuiTextureCam();
	}

	// Dependency injection during init
	public override void onGameInit(InitLevel initLevel)
	{
		// Level ONE builds timers, layers, placeholder models and attribute modifiers. It needs
		// camMain and talentMgr from Awake. Level THREE makes the player persist across loads and
		// picks the first-person camera for VR or the third-person camera otherwise.
		switch (initLevel)
		{
			case GameBehaviour.InitLevel.ONE:
				instance = this;

				// cull layers
				SimpleGUI.instance.cullGuiLayers(camMain);
				effectLayerList.addLayer(MyGameMgr.LAYER_NPC_MODEL);
				effectLayerList.addLayer(MyGameMgr.LAYER_ENEMY);
				effectLayerList.addLayer(MyGameMgr.LAYER_FRIENDLY);

				// create models
				animTrack = new AnimTrack();
				timerMove 					= new ActionTimer(this, 0.3f);
				timerAttack 				= new ActionTimer(this, 0.2f);

				// power attack
				timeLastSpecial = -999f;

				// Both body slots start as the simple model with head "head0"; refreshPlayerModels
				// replaces them with the chosen appearance when setBaseModel or onGameLoad runs.
				createModels(GameModel.PLAYER_MODEL_BASE + SIMPLE_PLAYER_MODEL, GameModel.PLAYER_MODEL_BASE + SIMPLE_PLAYER_MODEL, "head0");

				// default to base move group, normally it would be set when equipment changes
				gameModel.setCurrentAnimMoveGroup(GameModel.ANIM_GROUP_MOVE_DEFAULT);

				// adjust attributes based on inventory, etc
				inventory.addListener(this);
				attMgr.addModifier(inventory);
				attMgr.addModifier(talentMgr);

				ActorAttributeModifier attModSuccess = new ActorAttributeModifier(this);
				attMgr.addModifier(attModSuccess);
				break;

			case GameBehaviour.InitLevel.THREE:
				// Keeps the player across scene loads; createModels gives its body models the same
				// treatment, because they can be re-parented away from this object.
				DontDestroyOnLoad(gameObject);

				if (MyGameMgr.isVR == true)
				{
					CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
				}
				else
				{
					CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
				}

				updateAnimMoveGroup();

				print("Player Gold: "+inventory.getGold());
				break;
			default:
				break;
		}
	}

	public void setWorldLocation(string sceneName, Vector3 pos, float facing)
	{
		currentScene = sceneName;
		myTransform.position = pos;
		myTransform.rotation = Quaternion.Euler(0f, facing, 0f);
		if (swipeLook)
		{
			swipeLook.setInitialCameraPosition(false);
			swipeLook.clearLook();
		}
		printStats("setWorldLocation");
	}

	public void setWorldPositionAndRotation(Vector3 pos, Quaternion qRot)
	{
		setWorldPositionAndRotation(pos, qRot, true);
	}

	/// <summary>
	/// A teleport counts as a grounded frame with zero vertical speed, so the move does not
	/// register as a fall, and any auto-run is stopped. updateCamPosition is passed through to the
	/// swipe look.
	/// </summary>
	public void setWorldPositionAndRotation(Vector3 pos, Quaternion qRot, bool updateCamPosition)
	{
		myTransform.position	= pos;
		myTransform.rotation	= qRot;

		timeLastGrounded 		= Time.time;
		groundedLastFrame 		= true;
		moveY 					= 0f;
		clearAutoMove();

		if (swipeLook)
		{
			swipeLook.setInitialCameraPosition(updateCamPosition);
			swipeLook.clearLook();
		}
	}

	public void setWorldRotation(Quaternion qRot)
	{
		setWorldRotation(qRot, true);
	}

	public void setWorldRotation(Quaternion qRot, bool updateCamPosition)
	{
		myTransform.rotation	= qRot;

		timeLastGrounded 		= Time.time;
		groundedLastFrame 		= true;

		if (swipeLook)
		{
			swipeLook.setInitialCameraPosition(updateCamPosition);
			swipeLook.clearLook();
		}
	}

	public void initForNewGame()
	{
		// Debug configuration selects the well-equipped debug start; otherwise the normal new-game
		// setup runs.
		if (GameConfig.enableDebug == true)
		{
			initForNewDebugGame();
		}
		else
		{
			initForNewNormalGame();
		}
	}

	public void	initForNewNormalGame()
	{
		hasDied = false;

		level = 1;
		iapCurrency = 0;
		reputation = 350;

		// Zeroes every attribute from STRENGTH up to, but not including, LAST; endurance is then
		// raised to 5.
		for (Attribute.AttributeId attId = Attribute.AttributeId.STRENGTH; attId < Attribute.AttributeId.LAST; ++attId)
		{
			attMgr.setAttribute(attId, 0);
		}
		
		attMgr.setAttribute(Attribute.AttributeId.ENDURANCE, 5);

		attMgr.attributePointsToSpend = 0;
		talentMgr.talentPointsToSpend = 0;

		// Health and mana are filled to their maxima only after the attributes and points are set.
		setCurrentHealth(getMaxHealth());
		setCurrentMana(getMaxMana());

		questMgr.addQuest("Main");

		inventory.setGold(150);
		inventory.addItemInstances(ItemDefMgr.getItemDef("LightRifle"), 1);
		// The rifle is equipped right after it is added; the other starting items stay in the
		// pack.
		equipItem(inventory.findItembyId("LightRifle"));
		inventory.addItemInstances(ItemDefMgr.getItemDef("LightPistol"), 1);
		inventory.addItemInstances(ItemDefMgr.getItemDef("Knife1"), 1);
		inventory.addItemInstances(ItemDefMgr.getItemDef("PowerCell"), 12);
		inventory.addItemInstances(ItemDefMgr.getItemDef("FuelCell"), 2);

		string	achievementId = null;
		achievementId = AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, "SouthAven");
		achievementMgr.ensureAchievement(achievementId);
	}

	public void initForNewDebugGame()
	{
		hasDied = false;

		level = GameConfig.DEBUG_GAME_START_LEVEL;
		iapCurrency = 10000;
		reputation = 350;

		setProfession(GameConfig.DEBUG_GAME_PROFESSION);

		for (Attribute.AttributeId attId = Attribute.AttributeId.STRENGTH; attId < Attribute.AttributeId.LAST; ++attId)
		{
			attMgr.setAttribute(attId, 0);
		}

		// Skill attributes from MELEE through SCOPE_RIFLE, inclusive, start 5 below the skill cap
		// for the debug level.
		for (Attribute.AttributeId attId = Attribute.AttributeId.MELEE; attId <= Attribute.AttributeId.SCOPE_RIFLE; ++attId)
		{
			attMgr.setAttribute(attId, MyGameMgr.getMaxSkillLevel(level)-5);
		}
		attMgr.setAttribute(Attribute.AttributeId.ENDURANCE, 5);

		attMgr.attributePointsToSpend = 0;
		talentMgr.talentPointsToSpend = 20;

		setCurrentHealth(getMaxHealth());
		setCurrentMana(getMaxMana());

		questMgr.addQuest("Main");
		QuestInstance questInstance = questMgr.getQuestInstance("Main");
		questInstance.setActiveStep("RydelMessage");

		inventory.setGold(5000);
		inventory.addItemInstances(ItemDefMgr.getItemDef("LightRifle"), 1);
		inventory.addItemInstances(ItemDefMgr.getItemDef("LightPistol"), 1);
		inventory.addItemInstances(ItemDefMgr.getItemDef("Knife1"), 1);
		inventory.addItemInstances(ItemDefMgr.getItemDef("RocketLauncher"), 1);
		inventory.addItemInstances(ItemDefMgr.getItemDef("SniperRifle1"), 1);
		inventory.addItemInstances(ItemDefMgr.getItemDef("PowerCell"), 10);
		inventory.addItemInstances(ItemDefMgr.getItemDef("RocketShell"), 10);
		inventory.addItemInstances(ItemDefMgr.getItemDef("Blueprint"), 20);
		inventory.addItemInstances(ItemDefMgr.getItemDef("Jetpack"), 1);
		inventory.addItemInstances(ItemDefMgr.getItemDef("Flamethrower"), 1);
		// Prebinds the first four action-panel slots to weapon ids, which onAction's Link branch
		// resolves through ItemDefMgr.
		actionPanel.actionButtons[0].elemData2 = "LightRifle";
		actionPanel.actionButtons[1].elemData2 = "LightPistol";
		actionPanel.actionButtons[2].elemData2 = "SniperRifle1";
		actionPanel.actionButtons[3].elemData2 = "RocketLauncher";

		inventory.addItemInstances(ItemDefMgr.getItemDef("FuelCell"), 10);
		inventory.addItemInstances(ItemDefMgr.getItemDef("Grenade"), 10);
		equipItem(inventory.findItembyId("LightRifle"));

		string	achievementId = null;
		// Records a location achievement for every location in the "world" group; the normal game
		// records only "SouthAven".
		List<LocationDef> listLocationDefs = LocationDefMgr.getLocationDefsByGroupId("world");
		foreach (LocationDef locationDef in listLocationDefs)
		{
			achievementId = AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, locationDef.id);
			achievementMgr.ensureAchievement(achievementId);
		}
	}

	public override void onUpdate()
	{
		updateCombatState();

		// A 0.7-unit ray from one unit above the feet stops auto-run as soon as something on the
		// cancel mask is directly ahead.
		if (Physics.Raycast(myTransform.position+Vector3.up, myTransform.forward, out hitInfo, 0.7f, MyGameMgr.layerMaskCancelAutoMove))
		{
			clearAutoMove();
		}

		// Each condition pushes the sheathe deadline 3 seconds ahead: a recent attack, blocking or
		// parrying, the attack button held down, or an enemy target. Weapons sheathe only after 3
		// seconds in which none of these holds.
		if (getTimeSinceLastAttack() < 10f)
		{
			timeSheatheWeapons = Time.time + 3f;
		}
		else if (combatState == CombatState.BLOCK || combatState == CombatState.PARRY)
		{
			timeSheatheWeapons = Time.time + 3f;
		}
		else if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED)
		{
			timeSheatheWeapons = Time.time + 3f;
		}
		else if (actorTarget != null &&
		         actorTarget.gameObject.layer == MyGameMgr.LAYER_ENEMY)
		{
			timeSheatheWeapons = Time.time + 3f;
		}

		// While a cut scene runs, the sheathed state is left as it is.
		if (CutScene.cutSceneIsRunning == false)
		{
			if (Time.time > timeSheatheWeapons)
			{
				sheathedWeapons = true;
			}
			else
			{
				sheathedWeapons = false;
			}
		}
	}

	public override void onGameTick()
	{
		if (hasDied == true)
		{
			return;
		}

		// mana drains when encumbered
		if (isEncumbered() == true)
		{
			// While encumbered and moving, each tick drains 15% of maximum mana, cast toward zero:
			// a maximum of 80 loses 12 per tick.
			if (moveStateBase != MoveState.IDLE)
			{
				applyManaChange((int)(-1*0.15f*getMaxMana()), null);
			}
		}

		// when sneaking, detect enemies and break sneak
		if (isSneaking == true && Time.time > timeNextSneakCheck)
		{
			GameActor actor = checkDetected();
			if (actor != null)
			{
				isSneaking = false;
			}
			else
			{
				timeNextSneakCheck = Time.time + 2.0f;
			}
		}

		// handle effects
		if (isDead() == false)
		{
			gameEffectMgr.onGameTick();
		}

		// Out of combat, mana and health regenerate and every energy weapon in the pack gains 1
		// energy per tick until it reaches 100.
		if (isInCombat() == false)
		{
			regenMana(0.25f);
			regenHealth(0.03f);
			List<ItemInstance> itemsRange = inventory.getItemsByType(ItemDef.ItemType.WEAPON_RANGE);
			foreach (ItemInstance instance in itemsRange)
			{
				if (instance.def.isEnergyWeapon())
				{
					if (instance.currentEnergy < 100)
					{
						instance.currentEnergy += 1;
					}
				}
			}
		}
		else if (combatState == CombatState.MELEE_IDLE ||
		         combatState == CombatState.BOW_IDLE ||
		         combatState == CombatState.CROSSBOW_IDLE ||
		         combatState == CombatState.GUN_IDLE ||
		         combatState == CombatState.THROW_IDLE)
		{
			if (getTimeSinceLastAttack() > 2f)
			{
				regenMana(0.2f);
			}
		}

		reduceHeat(0.25f);
		if (isOverheated() == true)
		{
			MyGameMgr.getInstance().showMessage("Overheated");
		}
	}

	public GameActor checkDetected()
	{
		return null;
	}

	public override void onFrame()
	{
		if (hasDied == true)
		{
			// clear autorun
			clearAutoMove();
		}

		// update swimming state
		if (isSwimming == true || isRiding == true)
		{
			isSneaking = false;
		}

		// with jetpack, handle jump
		if (hasJetpackdEquipped() == true)
		{
			// The back-slot item's effect component is found once, from its first prefab, and
			// cached until cleared.
			if (itemEffectBack == null)
			{
				itemEffectBack = inventory.getEquippedItem(Inventory.EquipSlot.BACK).getPrefabAtIndex(0).GetComponent<ItemEffect>();
				itemEffectBack.reset();
			}

			if (jumpButton.isEnabled && jumpButton.btnState == SimpleButton.ButtonState.BTN_ACTIVATED)
			{
				itemEffectBack.activateEffects = true;
				// Pressing jump on the ground sets upward speed to 2. In the air, holding jump
				// adds 25 per second, capped at 5. At 60 fps one frame adds about 0.42, so the cap
				// is reached after about 7 frames of climbing from 2.
				if (controller.isGrounded == true)
				{
					moveY = 2f;
				}
				else
				{
					moveY += Time.deltaTime*25f;
					moveY = Mathf.Clamp(moveY, -50f, 5f);
				}
			}
			else
			{
				itemEffectBack.activateEffects = false;
			}
		}

		// movement
		updateVirtualStick();

		// Touch and controller modes read no mouse input here; only the remaining input mode turns
		// the left mouse button into attack presses and releases.
		if (InputHandler.inputMode == InputHandler.InputMode.TOUCH ||
			InputHandler.inputMode == InputHandler.InputMode.TOUCH_SIMULATE)
		{
		}
		else if (InputHandler.inputMode == InputHandler.InputMode.CONTROLLER)
		{
		}
		else
		{
			// A click counts only outside modal GUI, cut scenes and pauses, with the attack button
			// enabled and at least 0.25 seconds after unpausing, so the click that closes a menu
			// does not attack.
			if (SimpleGUI.instance.isModalState() == false &&
				attackButton.isEnabled == true &&
			    CutScene.cutSceneIsRunning == false &&
				GameMgr.instance.isGamePaused() == false &&
				MyGameMgr.getInstance().timeElapsedSinceUnpause(0.25f) == true)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// A release is forwarded only if the matching press happened while attacking
					// was allowed; the flag is cleared whenever attacking is blocked.
					mouseButtonDownWhileCanAttack = true;
					onActionAttack(SimpleButton.ButtonState.BTN_ACTIVATED);
				}
				else if (Input.GetMouseButtonUp(0) == true &&
						 mouseButtonDownWhileCanAttack == true)
				{
					onActionAttack(SimpleButton.ButtonState.BTN_RELEASED);
				}
			}
			else
			{
				mouseButtonDownWhileCanAttack = false;
			}
		}

		// check if we should be climbing
		if (canClimbHere == true)
		{
			if (Physics.Raycast(myTransform.position+Vector3.up*0.4f, myTransform.forward, out hitInfo, 0.6f, climbMask))
			{
				if (Vector3.Dot(hitInfo.normal, myTransform.forward) > -0.8f)
				{
					isClimbing = false;
				}
				else
				{
					climbNormal = -hitInfo.normal;
					isClimbing = true;
				}
			}
			else
			{
				isClimbing = false;
			}
		}

		// update looking
		turnAggregate 					= swipeLook.xaggregate;
		swipeLook.xaggregate 			= 0;
		if (Mathf.Abs(turnAggregate) >= 1)
		{
			isTurning = true;
		}
		else
		{
			isTurning = false;
		}

		// movement will conflict with physics, so disable it
		if (isPhysicsControlled() == false)
		{
			doMovement();
		}
		else
		{
			// we still need model animation updated
			gameModel.updateModelAnimation();
		}

		// handle effects
		if (isDead() == false)
		{
			gameEffectMgr.onFrame();
		}
	}

	public override void setGameEffectRidable(GameEffectRidable ridable)
	{
		effectRidable = ridable;
		// Mounting always switches the camera to ride mode; dismounting or swimming moves it back
		// elsewhere.
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.Ride;
	}

	public override void onEquipmentChanged()
	{
		updateAnimMoveGroup();
		// A new equipment set can change the animation group and the ammo display, so both are
		// refreshed.
		ammoStatus.updateStatus(true);
	}

	public SwipeLook getSwipeLook()
	{
		return swipeLook;
	}

	/// <summary>
	/// Ends sneaking, swimming, climbing and riding, stops footstep audio and auto-run, and forces
	/// the third-person camera so the death animation can be seen before runDeath takes over the
	/// GUI.
	/// </summary>
	public override void onDeath()
	{
		isSneaking = false;
		isSwimming = false;
		isClimbing = false;
		if (isRiding == true)
		{
			dismount();
		}

		if (footstep != null && footstep.GetComponent<AudioSource>() != null)
		{
			footstep.GetComponent<AudioSource>().Stop();
		}

		clearAutoMove();

		if (AdMgr.instance.isAdReady())
		{
			AdMgr.instance.setAdWatchValue(1);
		}

		CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;

		StartCoroutine(runDeath());
	}

	/// <summary>
	/// Plays the death sound and animation, hides the GUI, then after 2 seconds shows either the ad
	/// prompt or the game-over screen, depending on AdMgr.needAdWatch.
	/// </summary>
	private IEnumerator runDeath()
	{
		SoundPoolMgr.instance.getSoundPoolCombatSource(gameModel.combatSourcePoolId).playPoolClip(gameObject, SoundPoolCombatSource.EventId.DIE);

	    gameModel.queueAnimation(GameModel.ANIM_DEATH);

        // clear target
        clearTarget();

		SimpleGUI.instance.hideAllElements();
		yield return new WaitForSeconds(2f);
		if (AdMgr.instance.needAdWatch == true)
		{
			SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_AD);
		}
		else
		{
			SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME_OVER);
		}
	}

	/// <summary>
	/// Does nothing when updateVisibilityNow is false. On foot, the attack button is shown with the
	/// primary weapon's icon only when a primary weapon is equipped; when riding, it is shown only
	/// if the vehicle has weapons. The magic button is shown only with a spell equipped.
	/// </summary>
	public void updateGuiIcons(bool updateVisibilityNow)
	{
		if (updateVisibilityNow == true)
		{
			if (isRiding)
			{
				// attack button is disabled if vehicle has no weapons
				if (effectRidable.getRidableModel().vehicleWeapons.Length > 0)
				{
					attackButton.show(true);
					attackBtnSwipeLook.setEnableLook(true);
				}
				else
				{
					attackButton.show(false);
				}

				specialButton.show(true);
			}
			else
			{
				// attack button configure and enable/disable
				ItemInstance itemPrimaryWeapon = instance.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
				if (itemPrimaryWeapon != null)
				{
					MyGameMgr.gameIconMgr.configure(attackButton, itemPrimaryWeapon.def.getIconId());
					attackButton.show(true);
				}

				// no swipe look on the attack button in melee mode
				if (hasMeleeWeaponEquipped() == true)
				{
					attackBtnSwipeLook.setEnableLook(false);
				}
				else
				{
					attackBtnSwipeLook.setEnableLook(true);
				}

				// special button configure and enable/disable
				specialButton.show(true);
			}

			// Magic bolt
			ItemInstance itemMagic = instance.inventory.getEquippedItem(Inventory.EquipSlot.SPELL);
			if (itemMagic != null)
			{
				MyGameMgr.gameIconMgr.configure((SimpleGUIMesh)magicButton, itemMagic.def.getIconId());
				magicButton.show(true);
			}
		}
	}

	public bool isWeaponWheel(ItemInstance item)
	{
		return item.weaponWheel;
	}

	/// <summary>
	/// Only weapons can be added to or removed from the wheel that nextWeapon and previousWeapon
	/// cycle through.
	/// </summary>
	public void onToggleWeaponWheel(ItemInstance item)
	{
		if (item.def.isWeapon() == true)
		{
			item.weaponWheel = !item.weaponWheel;
		}
	}

	/// <summary>
	/// When riding, switches between vehicle melee and ranged use if the vehicle has a melee
	/// weapon. On foot, it moves one step forward through the wheel and wraps. With wheel items [A,
	/// B, C], B gives C and C wraps to A. An equipped item not on the wheel gives index 0. With
	/// nothing equipped the search starts at 0 and steps to index 1. An empty wheel equips nothing.
	/// </summary>
	public void nextWeapon()
	{
		if (isRiding)
		{
			if (effectRidable.getRidableModel().meleeWeapon != null)
			{
				effectRidable.getRidableModel().useMelee = !effectRidable.getRidableModel().useMelee;
			}
			ammoStatus.updateStatus(true);
		}
		else
		{
			List<ItemInstance> listWeapons = inventory.getAllWeaponWheelItems();
			ItemInstance itemActive = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);

			int index = 0;
			if (itemActive != null)
			{
				index = listWeapons.IndexOf(itemActive); // start at exact match
			}

			if (index < 0)
			{
				index = 0;
			}
			else
			{
				++index;
				if (index >= listWeapons.Count)
				{
					index = 0;
				}
			}

			if (index < listWeapons.Count)
			{
				equipItem(listWeapons[index]);
			}
		}
	}

	/// <summary>
	/// Mirror of nextWeapon, moving one step back. With [A, B, C], A wraps to C. An empty wheel
	/// gives Count-1 = -1, which the final range check rejects.
	/// </summary>
	public void previousWeapon()
	{
		if (isRiding)
		{
			if (effectRidable.getRidableModel().meleeWeapon != null)
			{
				effectRidable.getRidableModel().useMelee = !effectRidable.getRidableModel().useMelee;
			}
			ammoStatus.updateStatus(true);
		}
		else
		{
			List<ItemInstance> listWeapons = inventory.getAllWeaponWheelItems();
			ItemInstance itemActive = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);

			int index = 0;
			if (itemActive != null)
			{
				index = listWeapons.IndexOf(itemActive); // start at exact match
			}

			if (index < 0)
			{
				index = 0;
			}
			else
			{
				--index;
				if (index < 0)
				{
					index = listWeapons.Count-1;
				}
			}

			if (index > -1 && index < listWeapons.Count)
			{
				equipItem(listWeapons[index]);
			}
		}
	}

	/// <summary>
	/// A skill-up is announced only when the new value is a multiple of 5, for example 15 shows "15
	/// / cap" and 16 is silent, and never during a cut scene.
	/// </summary>
	public void onSkillIncreased(Attribute.AttributeId attId)
	{
		if (CutScene.cutSceneIsRunning == false)
		{
			if (attMgr.getAttributeValueInt(attId) % 5 == 0)
			{
				GameEventLog.instance.onGameEvent("Skill : "+Attribute.attInfo[attId].name+"\n"+
				                                  attMgr.getAttributeValueInt(attId)+" / "+
				                                  MyGameMgr.getMaxSkillLevel(level));
			}
		}
	}

	protected float timeNextSneakCheck = 0f;
	protected float timeSheatheWeapons = 0f;

	public void unsheatheWeapons()
	{
		if (sheathedWeapons == true)
		{
			sheathedWeapons = false;
		}
	}

	protected ItemEffect itemEffectBack;

	/// <summary>
	/// Any attack input stops auto-run. On foot, a press while weapons are sheathed only draws
	/// them, so the strike happens on a later input; when riding, the vehicle attacks directly.
	/// </summary>
	public void onActionAttack(SimpleButton.ButtonState btnState)
	{
		clearAutoMove();
		attackBtnState = btnState;
		if (isRiding == true)
		{
			doVehicleAttack();
		}
		else
		{
			if (hasMeleeWeaponEquipped() == true)
			{
				findTarget();
			}

			if (sheathedWeapons == true)
			{
				unsheatheWeapons();
			}
			else
			{
				onAttack();
			}
		}
	}

	protected void findTarget()
	{
	}

	public void onActionSpecial(SimpleButton.ButtonState btnState)
	{
		clearAutoMove();
		// Records the attack time, so using a special also keeps weapons drawn through onUpdate's
		// 3-second rule.
		onSpecial();
		recordAttackTime();
	}

	public	bool mouseButtonDownWhileCanAttack = false;

	protected float timeSpecialAnimFinished;
	protected ActorWeapon weaponToReload;
	protected float timeLastEncumberedMessage;

	/// <summary>
	/// Handles "Jump" and "Link" actions. A Link's sData2 is looked up both as an item id and as a
	/// talent id; when both match, the item branch wins.
	/// </summary>
	public override void onAction(string sData1, string sData2, int nData, float fData)
	{
		if (sData1 == "Jump")
		{
			// Leaving a vehicle is allowed on the ground or in a physics-driven vehicle; otherwise
			// a message explains why the player cannot get out.
			if (isRiding == true)
			{
				if (controller.isGrounded == true)
				{
					dismount();
				}
				else if (getEffectRidable().usePhysics())
				{
					dismount();
				}
				else
				{
					MyGameMgr.getInstance().showMessage("You can't leave your vehicle now.");
				}
			}
			else if (hasJetpackdEquipped() == false)
			{
				// A jump needs ground contact within the last 0.1 seconds, or climbing, and at
				// least 0.5 seconds since the previous jump.
				if (Time.time-timeLastGrounded < 0.1f || isClimbing == true)
				{
					if (Time.time-0.5f > timeLastJump)
					{
						timeLastJump 	= Time.time;
						bool doRoll = false;
						
						// play correct animation based on movement direction
						if (isRiding == false)
						{
							// A last move direction within about 26 degrees of straight right or
							// left (a dot product above 0.9) turns the jump into a roll, which
							// plays the roll animation and skips startJump.
							if (Vector3.Dot(lastMoveDir.normalized, myTransform.right) > 0.9f)
							{
								doRoll = true;
								gameModel.queueAnimation(GameModel.ANIM_ROLL_RIGHT, 0.3f);
							}
							else if (Vector3.Dot(lastMoveDir.normalized, -myTransform.right) > 0.9f)
							{
								doRoll = true;
								gameModel.queueAnimation(GameModel.ANIM_ROLL_LEFT, 0.3f);
							}
							else
							{
								gameModel.queueAnimation(GameModel.ANIM_JUMP, 0.3f);
							}
						}

						if (doRoll == false)
						{
							startJump(moveDir*speed);
						}
					}
				}
			}
		}
		else if (sData1 == "Link")
		{
			if (MyGameMgr.getInstance().isGamePaused() == true)
			{
				return;
			}

			if (isDead() == true)
			{
				return;
			}

			// two types of links.
			// first, item based links are generated when the player unlocks the item and adds it to their inventory
			// when the item is 'linked', the player equips the linked item.
			ItemDef itemDef = ItemDefMgr.getItemDef(sData2);

			// second, talent based links are generated when the player unlocks the talent
			// when the talent is linked, it is activated
			TalentDef talentDef = TalentDefMgr.getTalentDef(sData2);

			// link was prebacked with bad data
			if (itemDef == null && talentDef == null)
			{
				return;
			}

			// An equippable item toggles: if it is already in its slot it is unequipped, otherwise
			// the inventory copy is equipped. A non-equippable item with use effects applies them
			// and uses up one instance, unless its charges are -1.
			if (itemDef != null)
			{
				Inventory.EquipSlot slot = ItemDefMgr.getEquipSlotFromItemType(itemDef.type);
				if (slot != Inventory.EquipSlot.NONE)
				{
					ItemInstance item = inventory.getEquippedItem(slot);
					if (item != null && item.def.id == sData2)
					{
						// if the item linked to is equipped, unequip it
						inventory.unequip(slot);
						updateGuiIcons(true);
					}
					else
					{
						item = inventory.findItembyId(sData2);
						if (item != null)
						{
							equipItem(item);
						}
						updateGuiIcons(true);
					}
				}
				else if (itemDef.hasUseEffects())
				{
					ItemInstance item = inventory.findItembyId(itemDef.id);
					if (item != null)
					{
						foreach (UseEffect useEffect in itemDef.useEffects)
						{
							createGameEffect(useEffect.effectId, useEffect.effectLevel);
						}

						if (item.def.charges != -1)
						{
							inventory.consumeItemInstance(item);
						}
					}
				}
			}
			else if (talentDef != null)
			{
				TalentLevel talentLevel = talentMgr.getCurrentTalentLevel(talentDef.id);
				activateTalentLevel(talentLevel);
			}
		}
	}

	public override void onSkillSuccess(Attribute.AttributeId attId, int successTargetLevel)
	{
		if (isRiding == true || isDead() == true)
		{
			return;
		}

		// progress scales with the target's level relative to the player's
		if (attMgr.getAttribute(attId).earnProgress(1f+((float)(successTargetLevel-level))*0.1f) == true)
		{
			onSkillIncreased(attId);
		}
	}

	/// <summary>
	/// Advances timed combat states. During a melee swing, movement is frozen until the animation's
	/// finishTime (except when riding), and the state returns to MELEE_IDLE 0.5 seconds after that.
	/// Bow and crossbow idle fire again while the button is held. Shoot, release and reload states
	/// return to idle after fixed times (1.4, 1, 1.6, 2.9 and 1 seconds), and aim or hold states
	/// drop back to idle when the button reads BTN_NONE.
	/// </summary>
	protected override void updateCombatState()
	{
		if (combatState == CombatState.MELEE)
		{
			if (lastAttackAnimConfig != null)
			{
				if (hasTimeElapsedSinceAttack(lastAttackAnimConfig.finishTime) == true)
				{
					setMoveSpeedScale(1f);
				}
				else if (isRiding == true)
				{
					setMoveSpeedScale(1f);
				}
				else
				{
					setMoveSpeedScale(0f);
				}

				if (hasTimeElapsedSinceAttack(lastAttackAnimConfig.finishTime + 0.5f) == true)
				{
					setCombatState(CombatState.MELEE_IDLE);
				}
			}
		}
		else if (combatState == CombatState.BOW_IDLE)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED)
			{
				doBowAttack();
			}
		}
		else if (combatState == CombatState.BOW_SHOOT)
		{
			if (isCombatStateTimeElapsed(1.4f) == true)
			{
				setCombatState(CombatState.BOW_IDLE);
			}
		}
		else if (combatState == CombatState.CROSSBOW_IDLE)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED)
			{
				doCrossbowAttack();
			}
		}
		else if (combatState == CombatState.CROSSBOW_SHOOT)
		{
			if (isCombatStateTimeElapsed(1f) == true)
			{
				setCombatState(CombatState.CROSSBOW_IDLE);
			}
		}
		else if (combatState == CombatState.MAGIC_HOLD)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_NONE)
			{
				setCombatState(CombatState.MAGIC_IDLE);
			}
		}
		else if (combatState == CombatState.MAGIC_RELEASE)
		{
			if (isCombatStateTimeElapsed(1.6f) == true)
			{
				setCombatState(CombatState.MAGIC_IDLE);
			}
		}
		else if (combatState == CombatState.GUN_RELOAD)
		{
			if (isCombatStateTimeElapsed(2.9f) == true)
			{
				setCombatState(CombatState.GUN_IDLE);
			}
		}
		else if (combatState == CombatState.GUN_AIM)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_NONE)
			{
				setCombatState(CombatState.GUN_IDLE);
			}
		}
		else if (combatState == CombatState.THROW_RELEASE)
		{
			if (isCombatStateTimeElapsed(1f) == true)
			{
				setCombatState(CombatState.THROW_IDLE);
			}
		}
	}

	/// <summary>
	/// Sphere-casts 0.4 wide and 100 long from chest height along the facing, keeps colliders whose
	/// nearest bounds point lies within maxAttackRange, and counts root actors on the effect layers
	/// that accept verifyHit for this weapon. hitList is cleared after use so the next call starts
	/// empty.
	/// </summary>
	public bool checkWillHitValidActor(ActorWeapon weapon)
	{
		int validHits = 0;
		GameActor actorHit = null;
		int layerMask = getWeaponEffectLayerList().layerMask;
		Vector3 castDir = myTransform.forward;
		Vector3 castOrigin = myTransform.position + Vector3.up;

		hitInfoArray = Physics.SphereCastAll(castOrigin, 0.4f, castDir, 100f, layerMask);
		for (int i = 0; i < hitInfoArray.Length; i++)
		{
			float dist = Vector3.Distance(myTransform.position, hitInfoArray[i].collider.ClosestPointOnBounds(myTransform.position));
			if (dist <= maxAttackRange)
			{
				GameObject objHit = hitInfoArray[i].collider.gameObject;
				// the current target sorts first
				if (isPlayer() && instance.isMyTarget(objHit))
				{
					hitList[uniqueHitKey(hitList, -1f)] = objHit;
				}
				else
				{
					hitList[uniqueHitKey(hitList, dist)] = objHit;
				}
			}
		}

		foreach (GameObject obj in hitList.Values)
		{
			if (getWeaponEffectLayerList().containsLayer(obj.layer))
			{
				actorHit = obj.transform.root.gameObject.GetComponent<GameActor>();
				if (actorHit != null && actorHit.verifyHit(weapon))
				{
					++validHits;
				}
			}
		}
		hitList.Clear();

		if (validHits > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gated by the attack timer and by the previous swing reaching its finishTime. It then queues
	/// the next animation in the chain, or the ride attack chain when mounted, schedules any reset
	/// animation at finishTime, and starts the hit at releaseTime.
	/// </summary>
	protected void doMeleeAttack()
	{
		if (timerAttack.isReady() == false)
		{
			return;
		}

		if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED)
		{
			timeLastAttackActivated = Time.time;
		}

		// wait for the previous attack to finish
		if (lastAttackAnimConfig != null && hasTimeElapsedSinceAttack(lastAttackAnimConfig.finishTime) == false)
		{
			return;
		}

		if (isRiding == true)
		{
			lastAttackAnimConfig = gameModel.getModelDef().getGroupChain(GameModel.ANIM_GROUP_RIDE_ATTACK).getNextAnim();
			lastAttackAnimConfig.configure(gameModel.getModelAnimation(), GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
			lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name);
		}
		else
		{
			lastAttackAnimState = gameModel.queueChain(out lastAttackAnimConfig);
		}

		if (lastAttackAnimConfig.resetAnim != null)
		{
			gameModel.configureAnim(lastAttackAnimConfig.resetAnim, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
			gameModel.queueAnimationDelayed(lastAttackAnimConfig.resetAnim, 0.3f, lastAttackAnimConfig.finishTime);
		}

		animTrack.init(lastAttackAnimConfig);
		setCombatState(CombatState.MELEE);
		startMeleeAttack(lastAttackAnimConfig.releaseTime);
	}

	protected void doBowAttack()
	{
		if (timerAttack.isReady() == false)
		{
			return;
		}

		setCombatState(CombatState.BOW_AIM);
		currentWeapon.onReady();
		StartCoroutine(aimBow());
	}

	protected void doCrossbowAttack()
	{
		if (timerAttack.isReady() == false)
		{
			return;
		}

		setCombatState(CombatState.CROSSBOW_AIM);
		currentWeapon.onReady();
		StartCoroutine(aimCrossbow());
	}

	/// <summary>
	/// Nothing happens during a reload. An energy weapon with zero energy starts a reload instead
	/// of firing. Scoped weapons fire once on button release; other guns run the hold-to-fire loop.
	/// </summary>
	protected void doGunAttack()
	{
		if (combatState == CombatState.GUN_RELOAD)
		{
			return;
		}

		// out of energy, reload first
		if (hasEnergyWeaponEquipped() == true && getCurrentWeaponEnergy() == 0)
		{
			reload();
			return;
		}

		if (timerAttack.isReady() == false)
		{
			return;
		}

		if (isScopeWeapon() == true)
		{
			StartCoroutine(shootScopeGun());
		}
		else
		{
			StartCoroutine(shootGun());
		}
	}

	public void doVehicleAttack()
	{
		if (effectRidable.getRidableModel().useMelee == true)
		{
			effectRidable.getRidableModel().meleeAttack();
		}
		else
		{
			effectRidable.getRidableModel().fireWeapons();
		}
	}

	protected void doThrowAttack()
	{
		StartCoroutine(throwWeapon());
	}

	/// <summary>
	/// Dispatches by combatState. Melee idle swings on release, while a swing in progress chains on
	/// any non-none button state. Bow, crossbow, gun and throw start on press. Gun aim and magic
	/// hold fire on release, with the hit delivered by startRangedAttack at the animation's
	/// releaseTime.
	/// </summary>
	public override void onAttack()
	{
		if (combatState == CombatState.MELEE_IDLE)
		{
			timeLastAttackActivated = Time.time;
			if (attackBtnState == SimpleButton.ButtonState.BTN_RELEASED)
			{
				doMeleeAttack();
			}
		}
		else if (combatState == CombatState.MELEE)
		{
			if (attackBtnState != SimpleButton.ButtonState.BTN_NONE)
			{
				doMeleeAttack();
			}
		}
		else if (combatState == CombatState.BOW_IDLE)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED)
			{
				doBowAttack();
			}
		}
		else if (combatState == CombatState.CROSSBOW_IDLE)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED)
			{
				doCrossbowAttack();
			}
		}
		else if (combatState == CombatState.GUN_IDLE)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED)
			{
				doGunAttack();
			}
		}
		else if (combatState == CombatState.THROW_IDLE)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED)
			{
				doThrowAttack();
			}
		}
		else if (combatState == CombatState.GUN_AIM)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_RELEASED)
			{
				recordAttackTime();
				lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_GUN).getNextAnim();
				lastAttackAnimConfig.configure(gameModel.getModelAnimation(), GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
				gameModel.queueAnimation(lastAttackAnimConfig.name);
				setCombatState(CombatState.GUN_SHOOT);
				Invoke("startRangedAttack", lastAttackAnimConfig.releaseTime);
			}
		}
		else if (combatState == CombatState.MAGIC_IDLE)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED && timerAttack.isReady() == true)
			{
				setCombatState(CombatState.MAGIC_HOLD);
				faceTargetPos();
				currentWeapon.onReady();
			}
		}
		else if (combatState == CombatState.MAGIC_HOLD)
		{
			if (attackBtnState == SimpleButton.ButtonState.BTN_RELEASED)
			{
				recordAttackTime();
				lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_MAGIC).getNextAnim();
				lastAttackAnimConfig.configure(gameModel.getModelAnimation(), GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
				lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name);
				faceTargetPos();
				setCombatState(CombatState.MAGIC_RELEASE);
				timerMove.resetWithInterval(lastAttackAnimConfig.finishTime);
				Invoke("startRangedAttack", lastAttackAnimConfig.releaseTime);
			}
		}
	}

	public void onPowerAttack(GameEffect gameEffect)
	{
		StartCoroutine(powerAttack(gameEffect));
	}

	/// <summary>
	/// Plays a melee special on the layer above the normal attack layer and starts the hit at
	/// releaseTime. Damage gets a 100 bonus until 0.3 seconds after the release: with a release
	/// time of 0.5, the bonus lasts 0.8 seconds.
	/// </summary>
	protected IEnumerator powerAttack(GameEffect gameEffect)
	{
		recordAttackTime();
		lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_MELEE_SPECIAL).getNextAnim();
		lastAttackAnimConfig.configure(gameModel.getModelAnimation(), GameModel.DEFAULT_ATTACK_LAYER + 1, WrapMode.Once);
		lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name);

		if (lastAttackAnimConfig.resetAnim != null)
		{
			gameModel.configureAnim(lastAttackAnimConfig.resetAnim, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
			gameModel.queueAnimationDelayed(lastAttackAnimConfig.resetAnim, 0.3f, lastAttackAnimConfig.finishTime);
		}

		setCombatState(CombatState.MELEE);
		recordAttackTime();
		startMeleeAttack(lastAttackAnimConfig.releaseTime);

		// bonus damage until shortly after the release
		timePowerAttackBonus = Time.time + lastAttackAnimConfig.releaseTime + 0.3f;
		powerAttackAttMod = 100f;
		faceTargetPos();
		yield return null;
	}

	public bool hasRavenswordEquipped()
	{
		// itemScratch is a shared scratch field; it is overwritten here and by other methods, so
		// it holds no value between calls.
		itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if (itemScratch != null && itemScratch.def.id == "Ravensword")
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rewinds and plays the draw animation and waits for its length. It continues only if still in
	/// BOW_AIM, then polls each frame: a release fires and moves to BOW_SHOOT, BTN_NONE cancels
	/// back to BOW_IDLE and resets the weapon, and otherwise the view keeps tracking the target.
	/// </summary>
	protected IEnumerator aimBow()
	{
		string bowAim = GameModel.ANIM_BOW_AIM;
		if (isRiding == true)
		{
			bowAim = GameModel.ANIM_BOW_AIM_RIDE;
		}

		recordAttackTime();
		gameModel.GetComponent<Animation>().Rewind(bowAim);
		gameModel.queueAnimation(bowAim, 0.2f);
		float timeWait = gameModel.getAnimationLength(bowAim);
		if (actorTarget != null)
		{
			swipeLook.setLookAngleTarget(actorTarget.myTransform.position);
		}
		print("aim wait time: "+timeWait);
		yield return new WaitForSeconds(timeWait);

		if (combatState == CombatState.BOW_AIM)
		{
			bool done = false;
			recordAttackTime();
			while (done == false)
			{
				if (attackBtnState == SimpleButton.ButtonState.BTN_RELEASED)
				{
					recordAttackTime();
					if (isRiding == true)
					{
						lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_BOW_RIDE).getNextAnim();
					}
					else
					{
						lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_BOW).getNextAnim();
					}
					gameModel.configureAnim(lastAttackAnimConfig.name, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
					lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name, 0.2f);
					setCombatState(CombatState.BOW_SHOOT);
					faceTargetPos();
					Invoke("startRangedAttack", lastAttackAnimConfig.releaseTime);
					done = true;
				}
				else if (attackBtnState == SimpleButton.ButtonState.BTN_NONE)
				{
					// cancelled
					setCombatState(CombatState.BOW_IDLE);
					currentWeapon.onReset();
					done = true;
				}
				else if (actorTarget != null)
				{
					swipeLook.setLookAngleTarget(actorTarget.myTransform.position);
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// Works like aimBow, with a fixed 0.3-second draw. After a shot it waits 1 second and then
	/// calls onReady on the weapon's preloaded component so a new bolt appears.
	/// </summary>
	protected IEnumerator aimCrossbow()
	{
		recordAttackTime();
		gameModel.GetComponent<Animation>().Rewind(GameModel.ANIM_CROSSBOW_AIM);
		gameModel.queueAnimation(GameModel.ANIM_CROSSBOW_AIM, 0.2f);
		float timeWait = 0.3f;
		if (actorTarget != null)
		{
			swipeLook.setLookAngleTarget(actorTarget.myTransform.position);
		}
		print("aim wait time: "+timeWait);
		yield return new WaitForSeconds(timeWait);

		if (combatState == CombatState.CROSSBOW_AIM)
		{
			bool done = false;
			recordAttackTime();
			while (done == false)
			{
				if (attackBtnState == SimpleButton.ButtonState.BTN_RELEASED)
				{
					print("aimCrossbow release attack button");
					recordAttackTime();
					lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_CROSSBOW).getNextAnim();
					gameModel.configureAnim(lastAttackAnimConfig.name, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
					lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name);
					setCombatState(CombatState.CROSSBOW_SHOOT);
					faceTargetPos();
					Invoke("startRangedAttack", lastAttackAnimConfig.releaseTime);
					yield return new WaitForSeconds(1f);

					// reload the preloaded bolt
					if (currentWeapon != null)
					{
						ActorWeaponRangePreloaded weaponPreload = currentWeapon.GetComponent<ActorWeaponRangePreloaded>();
						if (weaponPreload != null)
						{
							print("aimCrossbow : weaponPreload onReady\t");
							weaponPreload.onReady();
						}
						else
						{
							print("aimCrossbow : weaponPreload is null\t");
						}
					}
					else
					{
						print("aimCrossbow : current weapon is null\t");
					}
					done = true;
				}
				else if (attackBtnState == SimpleButton.ButtonState.BTN_NONE)
				{
					// cancelled
					setCombatState(CombatState.CROSSBOW_IDLE);
					currentWeapon.onReset();
					done = true;
				}
				else if (actorTarget != null)
				{
					swipeLook.setLookAngleTarget(actorTarget.myTransform.position);
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// The chosen animation loops and is requeued each frame while firing; a shot goes off whenever
	/// the attack timer is ready. The loop ends when the gun cannot fire, the button is no longer
	/// held, or the next action is 0.5 seconds or more away. It then waits 0.1 seconds, returns to
	/// GUN_IDLE and reloads an energy weapon that ran dry.
	/// </summary>
	protected IEnumerator shootGun()
	{
		setCombatState(CombatState.GUN_SHOOT);
		if (currentWeapon.getItemDefWeapon().attId == Attribute.AttributeId.PISTOL)
		{
			lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_PISTOL).getNextAnim();
		}
		else
		{
			lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_GUN).getNextAnim();
		}
		gameModel.configureAnim(lastAttackAnimConfig.name, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Loop);

		bool done = false;
		while (done == false)
		{
			if (canShootGun() == false ||
			    attackBtnState != SimpleButton.ButtonState.BTN_ACTIVATED ||
			    timerAttack.getTimeTilNextAction() >= 0.5f)
			{
				yield return new WaitForSeconds(0.1f);
				setCombatState(CombatState.GUN_IDLE);
				if (canShootGun() == false && hasEnergyWeaponEquipped() == true)
				{
					reload();
				}
				done = true;
			}
			else if (canShootGun() == true)
			{
				lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name);
				if (attackBtnState == SimpleButton.ButtonState.BTN_ACTIVATED && timerAttack.isReady() == true)
				{
					recordAttackTime();
					currentWeapon.onRelease();
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Saves the camera mode and switches to scope zoom, waits for the attack timer, and fires once
	/// when the button is no longer held. It restores the saved mode 0.3 seconds later. A gun that
	/// cannot fire reloads instead.
	/// </summary>
	protected IEnumerator shootScopeGun()
	{
		if (canShootGun() == true)
		{
			CameraMgr.Mode modeRestore = CameraMgr.instance.cameraModeId;
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.ScopeZoom;
			setCombatState(CombatState.GUN_SHOOT);

			float timeWait = 0f;
			print("aim wait time: "+timeWait);
			yield return new WaitForSeconds(timeWait);

			// fire when the attack button is released
			bool done = false;
			while (done == false)
			{
				if (timerAttack.isReady() == false)
				{
					yield return null;
				}
				else if (attackBtnState != SimpleButton.ButtonState.BTN_ACTIVATED && timerAttack.isReady() == true)
				{
					recordAttackTime();
					lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_GUN).getNextAnim();
					gameModel.configureAnim(lastAttackAnimConfig.name, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Loop);
					lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name);
					currentWeapon.onRelease();
					done = true;
				}
				yield return null;
			}

			yield return new WaitForSeconds(0.3f);
			CameraMgr.instance.cameraModeId = modeRestore;
			setCombatState(CombatState.GUN_IDLE);
		}
		else
		{
			reload();
		}
	}

	/// <summary>
	/// Throws after releaseTime, but only if the state is still THROW_HOLD. When the last item of
	/// the stack is thrown it is removed, the weapon is cleared and the next wheel weapon is
	/// equipped; otherwise one instance is consumed.
	/// </summary>
	protected IEnumerator throwWeapon()
	{
		recordAttackTime();
		setCombatState(CombatState.THROW_HOLD);
		lastAttackAnimConfig = gameModel.getModelDef().getGroup(ItemDefWeapon.ANIM_GROUP_THROW).getNextAnim();
		gameModel.configureAnim(lastAttackAnimConfig.name, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
		lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name, 0.2f);
		yield return new WaitForSeconds(lastAttackAnimConfig.releaseTime);

		if (combatState == CombatState.THROW_HOLD)
		{
			setCombatState(CombatState.THROW_RELEASE);
			recordAttackTime();
			currentWeapon.onRelease();

			// use up the thrown item, switch weapons when the last one is gone
			itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
			if (itemScratch.currentQuantity == 1)
			{
				inventory.removeItemInstance(itemScratch);
				setWeapon(null);
				nextWeapon();
			}
			else
			{
				inventory.consumeItemInstance(itemScratch);
			}
		}
	}

	/// <summary>
	/// When riding, the special costs one unit of fuel and is refused at 1 or less: 3 fuel becomes
	/// 2, and 1 shows the refuel message. On foot, the class special starts.
	/// </summary>
	public void onSpecial()
	{
		if (isRiding == true)
		{
			if (getEffectRidable().getRidableModel().currentVehicleFuel <= 1f)
			{
				MyGameMgr.getInstance().showMessage("You need to refuel.");
				return;
			}
			getEffectRidable().getRidableModel().currentVehicleFuel--;
			timeLastVehicalSpecial = Time.time;
			StartCoroutine(doVehicleSpecial());
		}
		else
		{
			timeLastSpecial = Time.time;
			StartCoroutine(doSpecial());
		}
	}

	protected bool isSpecialAnimRunning()
	{
		if (Time.time > timeSpecialAnimFinished)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads the profession's special talent, plays its animation on the layer two above the attack
	/// layer if one is set, waits until releaseTime, then applies every use effect of the player's
	/// current rank in that talent.
	/// </summary>
	protected IEnumerator doSpecial()
	{
		CharClassDef charDef = ClassDefMgr.getCharClassDef(getProfession());
		TalentDef talentDef = TalentDefMgr.getTalentDef(charDef.special);
		if (Util.isValid(charDef.specialAnim))
		{
			playCombatAnimFromGroupName(charDef.specialAnim, GameModel.DEFAULT_ATTACK_LAYER + 2);
			timeSpecialAnimFinished = Time.time + lastAttackAnimConfig.releaseTime + 0.5f;
			yield return new WaitForSeconds(lastAttackAnimConfig.releaseTime);
		}

		foreach (UseEffect useEffect in talentMgr.getCurrentTalentLevel(talentDef.id).listUseEffects)
		{
			createGameEffect(useEffect.duration, false, useEffect.effectId, useEffect.effectLevel, null, 0f, 0);
		}
		yield return null;
	}

	/// <summary>
	/// A model whose name contains "mech", in any letter case, leaps with upward speed 10 at base
	/// speed 32 until it lands or the player dismounts. Other vehicles are pushed forward through
	/// physics for 1 second. Afterwards base speed goes back to the ride speed, or to
	/// DEFAULT_MOVE_SPEED if no longer riding.
	/// </summary>
	protected IEnumerator doVehicleSpecial()
	{
		Debug.Log("doVehicleSpecial");
		bool done = false;
		float timeElapsed = 0f;
		bool isMech = false;
		if (effectRidable.getRidableModel().name.ToLower().Contains("mech"))
		{
			isMech = true;
		}

		GameModelRidable model = effectRidable.getRidableModel();
		if (isMech == true)
		{
			// mechs jump forward
			moveY = 10f;
			baseSpeed = 32f;
			resetSpeed();
		}
		model.onSpecial();
		yield return null;

		while (done == false)
		{
			if (isMech == true)
			{
				if (isRiding == false || controller.isGrounded == true)
				{
					done = true;
				}
				else
				{
					baseSpeed = Mathf.Lerp(baseSpeed, 32f, Time.deltaTime*2.5f);
					resetSpeed();
				}
			}
			else if (isRiding == false || timeElapsed > 1f)
			{
				done = true;
			}
			else
			{
				// other vehicles boost forward
				timeElapsed += Time.deltaTime;
				effectRidable.handleMovePhysics(Vector2.up, 3.5f);
			}
			yield return null;
		}

		if (isRiding == true)
		{
			baseSpeed = effectRidable.getRidableModel().rideSpeed;
		}
		else
		{
			baseSpeed = DEFAULT_MOVE_SPEED;
		}
		resetSpeed();

		if (model != null)
		{
			model.onEndSpecial();
		}
	}

	/// <summary>
	/// The reset animation is always configured on the default attack layer, whatever layer the
	/// main animation uses.
	/// </summary>
	protected void playCombatAnimFromGroupName(string animGroupName, int animLayer)
	{
		lastAttackAnimConfig = gameModel.getModelDef().getGroup(animGroupName).getNextAnim();
		lastAttackAnimConfig.configure(gameModel.getModelAnimation(), animLayer, WrapMode.Once);
		lastAttackAnimState = gameModel.queueAnimation(lastAttackAnimConfig.name);

		if (lastAttackAnimConfig.resetAnim != null)
		{
			gameModel.configureAnim(lastAttackAnimConfig.resetAnim, GameModel.DEFAULT_ATTACK_LAYER, WrapMode.Once);
			gameModel.queueAnimationDelayed(lastAttackAnimConfig.resetAnim, 0.3f, lastAttackAnimConfig.finishTime);
		}
	}

	/// <summary>
	/// Side effects of entering a state. Magic hold slows movement to 0.15, block to 0.7, and melee
	/// stops movement unless in ride camera mode. Block and parry enable swipe look on the attack
	/// button. Reload remembers the weapon being reloaded so the refill goes to that weapon only.
	/// </summary>
	protected override void onEnterCombatState(CombatState state)
	{
		float fDefaultMoveScaleBlocking = 1f;
		
		if (state == CombatState.NONE)
		{
			setMoveSpeedScaleDefault();
		}

		// spell
		else if (state == CombatState.MAGIC_HOLD)
		{
			setMoveSpeedScale(0.15f);
		}
		// spell
		else if (state == CombatState.MAGIC_IDLE)
		{
			setMoveSpeedScaleDefault();
		}
		// block
		else if (state == CombatState.BLOCK)
		{
			setMoveSpeedScaleImmediate(0.7f);
			attackBtnSwipeLook.setEnableLook(true);
			gameModel.queueAnimation(GameModel.ANIM_BLOCK_READY);
		}
		// parry
		else if (state == CombatState.PARRY)
		{
			setMoveSpeedScaleImmediate(fDefaultMoveScaleBlocking);
			attackBtnSwipeLook.setEnableLook(true);
			gameModel.queueAnimation(GameModel.ANIM_PARRY_READY);
		}
		// melee
		else if (state == CombatState.MELEE_IDLE)
		{
			setMoveSpeedScaleDefault();
			gameModel.resetAnimChainGroup();
		}
		else if (state == CombatState.MELEE)
		{
			if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride)
			{
				setMoveSpeedScale(1.0f);
			}
			else
			{
				setMoveSpeedScale(0.0f);
			}
		}
		else if (state == CombatState.MELEE_READY_POWER_ATTACK)
		{
		}
		// bow
		else if (state == CombatState.BOW_IDLE)
		{
			setMoveSpeedScaleDefault();
			currentWeapon.GetComponent<Animation>().CrossFade(GameModel.ANIM_IDLE);
		}
		else if (state == CombatState.BOW_AIM)
		{
			if (isRiding == true)
			{
				gameModel.queueAnimation(GameModel.ANIM_BOW_AIM_HOLD_RIDE);
			}
			else
			{
				gameModel.queueAnimation(GameModel.ANIM_BOW_AIM_HOLD);
			}
		}
		else if (state == CombatState.BOW_SHOOT)
		{
			setMoveSpeedScaleDefault();
		}
		// crossbow
		else if (state == CombatState.CROSSBOW_IDLE)
		{
			setMoveSpeedScaleDefault();
		}
		else if (state == CombatState.CROSSBOW_AIM)
		{
			gameModel.queueAnimation(GameModel.ANIM_CROSSBOW_AIM_HOLD);
		}
		else if (state == CombatState.CROSSBOW_SHOOT)
		{
			setMoveSpeedScaleDefault();
		}
		// gun
		else if (state == CombatState.GUN_IDLE)
		{
			setMoveSpeedScaleDefault();
		}
		else if (state == CombatState.GUN_RELOAD)
		{
			weaponToReload = currentWeapon;
			gameModel.queueAnimation(GameModel.ANIM_RELOAD);
			currentWeapon.onReload();
		}
		else if (state == CombatState.GUN_AIM)
		{
			gameModel.queueAnimation(GameModel.ANIM_CROSSBOW_AIM_HOLD);
		}
		else if (state == CombatState.GUN_SHOOT)
		{
			setMoveSpeedScaleDefault();
		}
	}

	/// <summary>
	/// Undoes entry effects by blending out hold animations and disabling swipe look after block or
	/// parry. Leaving GUN_RELOAD refills energy to 100 only if the same weapon is still current and
	/// a PowerCell was consumed, so switching weapons mid-reload costs nothing and refills nothing.
	/// </summary>
	protected override void onLeaveCombatState(CombatState state)
	{
		if (state == CombatState.BLOCK)
		{
			attackBtnSwipeLook.setEnableLook(false);
			gameModel.blendOut(GameModel.ANIM_BLOCK_READY);
		}
		else if (state == CombatState.PARRY)
		{
			attackBtnSwipeLook.setEnableLook(false);
			gameModel.blendOut(GameModel.ANIM_PARRY_READY);
		}
		else if (state == CombatState.BOW_AIM)
		{
			gameModel.blendOut(GameModel.ANIM_BOW_AIM_HOLD);
			gameModel.blendOut(GameModel.ANIM_BOW_AIM_HOLD_RIDE);
		}
		else if (state == CombatState.CROSSBOW_AIM)
		{
			gameModel.blendOut(GameModel.ANIM_CROSSBOW_AIM_HOLD);
		}
		else if (state == CombatState.GUN_AIM)
		{
			gameModel.blendOut(GameModel.ANIM_CROSSBOW_AIM_HOLD);
		}
		else if (state == CombatState.GUN_SHOOT)
		{
			gameModel.blendOut(lastAttackAnimConfig.name);
		}
		else if (state == CombatState.GUN_RELOAD)
		{
			if (currentWeapon != null &&
			    currentWeapon == weaponToReload &&
			    inventory.consumeItemInstance(inventory.findItembyId("PowerCell")) == true)
			{
				itemScratch = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
				if (itemScratch != null)
				{
					itemScratch.currentEnergy = 100;
				}
				GameEventLog.instance.onGameEvent("Power Cells Remaining: "+inventory.getTotalQuantity("PowerCell"));
			}
		}
	}

	/// <summary>
	/// Makes the model transparent and drops the player as a target for every NPC that had them as
	/// targetEnemy.
	/// </summary>
	protected override void onEnterSneak()
	{
		ShaderConfig.configureShaders(getModel().gameObject, ShaderConfig.ShaderMode.TRANSPARENT);
		foreach (GameActorNpc actor in GameActorNpc.listAllNpc)
		{
			if (actor.getStateMgr().targetEnemy == this)
			{
				actor.getStateMgr().clearTargets();
			}
		}
	}

	protected override void onLeaveSneak()
	{
		ShaderConfig.configureShaders(getModel().gameObject, ShaderConfig.ShaderMode.NORMAL);
	}

	/// <summary>
	/// Water halves movement speed at once and leaves the ride camera for third person.
	/// </summary>
	protected override void onEnterSwim()
	{
		setMoveSpeedScaleImmediate(0.5f);
		if (isRiding == true)
		{
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		}

		// neutralize gravity
		gravity = -0.2f;
	}

	protected override void onLeaveSwim()
	{
		setMoveSpeedScaleImmediate(1.0f);
		updateGuiIcons(true);

		// restore gravity
		gravity = DEFAULT_GRAVITY;
	}

	/// <summary>
	/// A run-to-idle animation plays only when stopping from a forward run on foot in third person
	/// and not shooting, climbing, sneaking or swimming. Speed is then set from the new direction:
	/// strafing 0.6, backward 0.7 (0.25 riding), and encumbrance multiplies by 0.3. At base 5.7,
	/// strafing gives 3.42, or about 1.03 while encumbered.
	/// </summary>
	public override void onMoveStateChange(MoveState moveStateOld, MoveState moveStateNew)
	{
		// Play the run to idle animation
		if (moveStateOld == MoveState.MOVE_FORWARD && moveStateNew == MoveState.IDLE &&
		    CameraMgr.instance.cameraModeId == CameraMgr.Mode.Third &&
			combatState != CombatState.GUN_SHOOT &&
			isClimbing == false &&
			isRiding == false &&
			isSneaking == false &&
			isSwimming == false)
		{
			gameModel.configureAnim(GameModel.ANIM_RUN_TO_IDLE, 1, WrapMode.Once);
			gameModel.queueAnimationByTag(GameModel.ANIM_RUN_TO_IDLE, ((GameModelPlayer)gameModel).blendTimeRunToIdle);
		}

		// Update speed when movement changes
		if (moveStateNew == MoveState.STRAFE_LEFT)
		{
			speed = calcBaseSpeed()*0.6f;
		}
		else if (moveStateNew == MoveState.STRAFE_RIGHT)
		{
			speed = calcBaseSpeed()*0.6f;
		}
		else if (moveStateNew == MoveState.MOVE_BACK)
		{
			if (isRiding == true)
			{
				speed = calcBaseSpeed()*0.25f;
			}
			else
			{
				speed = calcBaseSpeed()*0.7f;
			}
		}
		else
		{
			speed = calcBaseSpeed();
		}

		// If encumbered, move really slowly
		if (isEncumbered() == true)
		{
			// The encumbrance message repeats at most once every 3 seconds.
			if (Time.time-timeLastEncumberedMessage > 3f)
			{
				timeLastEncumberedMessage = Time.time;
				GameEventLog.instance.onGameEvent("You are encumbered.\nWeight: "+inventory.getTotalWeight()+" / "+getMaxWeight());
			}
			speed *= 0.3f;
		}
	}

	/// <summary>
	/// Also resets the stick and the swipe look's deltas and touches, so no input held before the
	/// call moves the player afterwards.
	/// </summary>
	public void stopMovement()
	{
		moveDir = Vector3.zero;
		clearAutoMove();
		stick.forceReset();
		resetSpeed();
		swipeLook.resetInputDeltas();
		swipeLook.resetSwipeTouches();
	}

	/// <summary>
	/// Hidden in water. While riding, shown only for vehicles with weapons; on foot, shown with any
	/// weapon equipped.
	/// </summary>
	public bool shouldShowAttackButton()
	{
		if (isSwimming == true)
		{
			// no actions in water
			return false;
		}
		else if (isRiding == true)
		{
			if (effectRidable.getRidableModel().vehicleWeapons.Length > 0)
			{
				return true;
			}
		}
		else if (hasWeaponEquipped() == true)
		{
			return true;
		}

		return false;
	}

	public bool shouldShowJumpButton()
	{
		if (isInCombat() == true)
		{
			return false;
		}

		return true;
	}

	public bool hasSpelllEquipped()
	{
		ItemInstance j = inventory.getEquippedItem(Inventory.EquipSlot.SPELL);
		if (j != null)
		{
			return true;
		}
		return false;
	}

	public bool shouldShowMagicButton()
	{
		if (isRiding)
		{
			return false;
		}

		return hasSpelllEquipped();
	}

	public bool shouldShowSpecialButton()
	{
		if (isRiding == true)
		{
			return true;
		}
		else
		{
			return true;
		}
	}

	public VirtualStick getVirtualStick()
	{
		return stick;
	}

	/// <summary>
	/// Auto-run keeps the player moving along dirAutoMove with no stick input until clearAutoMove
	/// runs; attacks, obstacles, teleports, death and grabbing the stick all clear it.
	/// </summary>
	public  bool autoMove { get; set; }
	protected Vector2 dirAutoMove;
	public float movePower;
	protected Vector2 calcMoveDir;

	public void processAutoMove(Vector2 vSwipe)
	{
		autoMove = true;
    	// Normalized so only the swipe's direction matters, not its length.
    	dirAutoMove = vSwipe.normalized;
	}

	public void clearAutoMove()
	{
		autoMove = false;
	}

	public bool isPhysicsControlled()
	{
		if (isRiding == true && effectRidable.usePhysics())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rebuilds moveDir from scratch each frame. Physics vehicles take the raw stick values and
	/// return early. Otherwise the direction comes from auto-run, from a forward creep when the
	/// stick is grabbed with power under 0.3, or from the stick. Grabbing the stick forces power to
	/// 1 and ends auto-run.
	/// </summary>
	public void updateVirtualStick()
	{
		moveDir 			= Vector3.zero;

		if (stick == null)
		{
			// player not selected yet
			return;
		}

		// physics controlled movement does special processing
		if (isRiding == true && effectRidable.usePhysics() == true)
		{
			effectRidable.handleMovePhysics(stick.vDir, stick.power);
			return;
		}

		if (autoMove == true)
		{
			movePower = 1f;
			calcMoveDir.x = dirAutoMove.x;
			calcMoveDir.y = dirAutoMove.y;
		}
		else if (stick.power < 0.3f && stick.isGrabbed == true)
		{
			movePower = 0.3f;
			calcMoveDir.x = 0f;
			calcMoveDir.y = 1f;
		}
		else
		{
			movePower = stick.power;
			calcMoveDir.x = stick.vDir.x;
			calcMoveDir.y = stick.vDir.y;
		}

		if (stick.isGrabbed == true)
		{
			movePower = 1f;
			if (autoMove == true)
			{
				clearAutoMove();
			}
		}

		// Flying always moves forward: power 1 with the stick at or above centre and 0.5 when
		// pulled back, while the stick's x still steers sideways.
		if (isFlying == true)
		{
			if (stick.vDir.y >= 0f)
			{
				calcMoveDir.y = 1f;
				movePower = 1f;
			}
			else
			{
				calcMoveDir.y = 1f;
				movePower = 0.5f;
			}
		}

		// An empty fuel tank zeroes power, which sends the player into the idle branch below.
		if (isRiding == true && getEffectRidable().getRidableModel().currentVehicleFuel <= 0f)
		{
			movePower = 0f;
			moveDir.x = 0f;
			moveDir.z = 0f;
		}

		// Power under 0.1 or a move-speed scale of zero means idle; climbing or flying also stops
		// vertical speed.
		if (movePower < 0.1f || Mathf.Approximately(moveSpeedScale, 0f))
		{
			myTransform.position = myTransform.position;

			if (isClimbing == true || isFlying == true)
			{
				moveY = 0f;
				moveStateBase = MoveState.IDLE;
			}
			else
			{
				moveStateBase = MoveState.IDLE;
			}
		}
		else
		{
			// Climbing moves along the wall plane (climbNormal crossed with the right vector) at
			// 0.3 of speed, and 0.3 again after scaling. Flying follows the camera's forward
			// vector plus gravity. Walking uses the flattened facing and right vectors.
			if (isClimbing == true)
			{
				moveDir = calcMoveDir.y*Vector3.Cross(climbNormal, myTransform.right);
				moveY = moveDir.y*movePower*(speed*0.3f);
			}
			else if (isFlying == true)
			{
				moveDir = tCam.forward + calcMoveDir.x*myTransform.right;
				moveY = moveDir.y*movePower*speed;
				moveY += gravity;
			}
			else
			{
				moveDir = calcMoveDir.y*myTransform.forward + calcMoveDir.x*myTransform.right;
				moveDir.y = 0f;
			}
			// Normalized and then scaled, so magnitude is power times speed: power 1 at speed 5.7
			// gives 5.7 whatever the stick's direction.
			moveDir.Normalize();
			moveDir *= movePower*speed;

			if (isClimbing == true)
			{
				moveDir *= 0.3f;
			}

			// Sideways input above 0.5, with stick power above 0.5 or auto-run on, counts as
			// strafing. Stick x 0.8 at power 0.9 gives STRAFE_RIGHT. Riding on the ground and
			// climbing cancel the sideways motion itself.
			if (Mathf.Abs(calcMoveDir.x) > 0.5f &&
			    (stick.power > 0.5f || autoMove == true))
			{
				if (calcMoveDir.x > 0)
				{
					moveStateBase = MoveState.STRAFE_RIGHT;
				}
				else
				{
					moveStateBase = MoveState.STRAFE_LEFT;
				}

				if (isRiding == true && isFlying == false)
				{
					moveDir = Vector3.zero;
				}

				if (isClimbing == true)
				{
					moveDir = Vector3.zero;
				}
			}
			else if (calcMoveDir.y > 0f)
			{
				if (movePower > 0.5f)
				{
					moveStateBase = MoveState.MOVE_FORWARD;
				}
				else
				{
					moveStateBase = MoveState.MOVE_FORWARD;
				}
			}
			else
			{
				moveStateBase = MoveState.MOVE_BACK;
			}
		}
	}

	/// <summary>
	/// After 0.3 seconds, blends the field of view from DEFAULT_FOV to targetFov over 1 second;
	/// halfway through, it is midway between them. Leaving CROSSBOW_AIM snaps back to DEFAULT_FOV
	/// and stops.
	/// </summary>
	private IEnumerator zoomIn(float targetFov)
	{
		yield return new WaitForSeconds(0.3f);

		bool done					= false;
		float totalTime 			= 1f;
		float elapsedTime 			= 0f;

		while (done == false)
		{
			elapsedTime				+= Time.deltaTime;
			float t					= elapsedTime/totalTime;
			if (t >= 1f)
			{
				t = 1;
				done = true;
			}
			else if (combatState != CombatState.CROSSBOW_AIM)
			{
				camMain.fieldOfView = DEFAULT_FOV;
				done = true;
			}
			else
			{
				camMain.fieldOfView	= Mathf.Lerp(DEFAULT_FOV, targetFov, t);
			}
			yield return null;
		}
		yield return null;
	}

	protected void faceTargetPos()
	{
		if (actorTarget != null)
		{
			swipeLook.setLookAngleTarget(actorTarget.myTransform.position);
		}
	}

	/// <summary>
	/// Idle states count as idle, and so does a melee swing whose animation has passed its
	/// finishTime.
	/// </summary>
	public bool isCombatIdle()
	{
		if (combatState == CombatState.NONE ||
	     	combatState == CombatState.MELEE_IDLE||
	     	combatState == CombatState.BOW_IDLE ||
	     	combatState == CombatState.CROSSBOW_IDLE ||
	     	combatState == CombatState.GUN_IDLE ||
	     	combatState == CombatState.MAGIC_IDLE)
		{
	    	return true;
	    }
	    else if (combatState == CombatState.MELEE &&
	    	     lastAttackAnimConfig != null && 
	    	     hasTimeElapsedSinceAttack(lastAttackAnimConfig.finishTime) == true)
	    {
	    	return true;
	    }
	    return false;
	}

	public Transform getCamControlTransform()
	{
		return tCamControl;
	}

	public GameModel getModelFirst()
	{
		return gameModelFirst;
	}

	public GameModel getModelThird()
	{
		return gameModelThird;
	}

	public GameModel getModelEquip()
	{
		return gameModelEquip;
	}

	/// <summary>
	/// Hair colour goes to the third-person and equipment models only; the first-person model gets
	/// skin colour but not hair.
	/// </summary>
	public void setHairColor(Color c)
	{
		colorHair = c;
		refreshHairColor();
	}

	/// <summary>
	/// Tints the eye material on each body model that has eyes and skips models without them.
	/// </summary>
	public void setEyeColor(Color c)
	{
		colorEyes = c;

		ModelEyes eyes = null;
		eyes = gameModelThird.getModelEyes();
		if (eyes != null)
		{
			eyes.objEyes.GetComponent<Renderer>().material.color = colorEyes;
		}
		eyes = gameModelEquip.getModelEyes();
		if (eyes != null)
		{
			eyes.objEyes.GetComponent<Renderer>().material.color = colorEyes;
		}
	}

	public void setSkinColor(Color c)
	{
		colorSkin = c;
		gameModelFirst.setSkinColor(colorSkin);
		gameModelThird.setSkinColor(colorSkin);
		gameModelEquip.setSkinColor(colorSkin);
	}

	public void refreshHairColor()
	{
		gameModelThird.setHairColor(colorHair);
		gameModelEquip.setHairColor(colorHair);
	}

	public int getFace()
	{
		return indexFace;
	}

	public int getFaceDetailIndex()
	{
		return indexFaceDetail;
	}

	public int getCustomBeardIndex()
	{
		return indexCustomBeard;
	}

	public int getCustomHairIndex()
	{
		return indexCustomHair;
	}

	public void setFace(int index)
	{
		indexFace = index;
		gameModelThird.setFace(index);
		gameModelEquip.setFace(index);
	}

	public void setFaceDetail(int index)
	{
		indexFaceDetail = index;
		gameModelThird.setFaceDetail(index);
		gameModelEquip.setFaceDetail(index);
	}

	/// <summary>
	/// A new beard or hair mesh needs the stored hair colour applied again.
	/// </summary>
	public void setCustomBeard(int index)
	{
		indexCustomBeard = index;
		gameModelThird.setCustomBeard(index);
		gameModelEquip.setCustomBeard(index);
		refreshHairColor();
	}

	public void setCustomHair(int index)
	{
		indexCustomHair = index;
		gameModelThird.setCustomHair(index);
		gameModelEquip.setCustomHair(index);
		refreshHairColor();
	}

	public void setHeadModel(string headModelName)
	{
		headModel = headModelName;
		gameModelThird.setHeadModel(headModelName);
		gameModelEquip.setHeadModel(headModelName);
	}

	/// <summary>
	/// Stores the appearance and rebuilds all three models from it.
	/// </summary>
	public void setBaseModel(bool isMale, string modelName, string headName)
	{
		this.isMale = isMale;
	    baseModel = modelName;
	    headModel = headName;
		refreshPlayerModels();
	}

	public void setProfession(string professionId)
	{
		profession = professionId;
	}

	public string getProfession()
	{
		return profession;
	}

	/// <summary>
	/// Destroys any existing models, then instantiates a first-person, a third-person and an
	/// equipment model, each kept across scene loads. It reapplies head, beard and hair and
	/// activates the first-person model for VR or the third-person model otherwise.
	/// </summary>
	protected void createModels(string firstPersonModelName, string thirdPersonModelName, string thirdPersonHeadName)
	{
		// cleanup existing (if necessary)
		foreach (GameModel gm in listGameModels)
		{
			gm.removeModelCustomizations();
			GameObject.Destroy(gm.gameObject);
		}
		listGameModels.Clear();

		// first person
		GameObject go = Instantiate(Resources.Load(firstPersonModelName)) as GameObject;
		DontDestroyOnLoad(go);

		// put into hierarchy
		go.transform.parent = myTransform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;

		// attach model script
		gameModelFirst = go.GetComponent<GameModelPlayer>();
		gameModelFirst.initGameModel(this);

		// hierarchy hack for first person
		go.transform.parent = tCamControl;
		// Move to VR camera if necessary
		if (MyGameMgr.isVR == true)
		{
			CameraModeVR cameraModeTmp = (CameraModeVR)CameraMgr.instance.getCameraModeHandler(CameraMgr.Mode.First);
			go.transform.parent = cameraModeTmp.tRightEye;
			go.transform.position = GameActorPlayer.instance.transform.position;
			go.transform.parent = cameraModeTmp.tRightEye;
			go.transform.localRotation = Quaternion.identity;
		}

		
		// third person
		go = Instantiate(Resources.Load(thirdPersonModelName)) as GameObject;
		DontDestroyOnLoad(go);

		// put into hierarchy
		go.transform.parent = myTransform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		
		// attach model script
		gameModelThird = go.GetComponent<GameModelPlayer>();
		gameModelThird.initGameModel(this);
		
		// Equip model runs the equip model which animates equipment (e.g. weapon equipment)
		go = Instantiate(Resources.Load(thirdPersonModelName)) as GameObject;
		// The equipment copy is the third-person prefab plus a ManualAnimator, built from the same
		// resource so both copies share a skeleton.
		go.AddComponent<ManualAnimator>();
		DontDestroyOnLoad(go);
		
		// put into hierarchy
		go.transform.parent = myTransform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		
		// attach model script
		gameModelEquip = go.GetComponent<GameModelPlayer>();
		gameModelEquip.initGameModel(this);

		setHeadModel(thirdPersonHeadName);
		setCustomBeard(indexCustomBeard);
		setCustomHair(indexCustomHair);

		listGameModels.Add(gameModelFirst);
		listGameModels.Add(gameModelThird);
		listGameModels.Add(gameModelEquip);

		if (MyGameMgr.isVR == true)
		{
			setActiveModel(gameModelFirst);
		}
		else
		{
			setActiveModel(gameModelThird);
		}
	}

	/// <summary>
	/// The active model goes on the player-model layer and the others on LAYER_HIDDEN, which Awake
	/// culls from the main camera. Equipment meshes are then refreshed and the shader is set one
	/// frame later.
	/// </summary>
	public void setActiveModel(GameModel activeModel)
	{
		this.gameModel = activeModel;
		foreach (GameModel gm in listGameModels)
		{
			if (gm == activeModel)
			{
				GameUtil.setLayerRecursively(gm.gameObject, MyGameMgr.LAYER_PLAYER_MODEL);
			}
			else
			{
				GameUtil.setLayerRecursively(gm.gameObject, MyGameMgr.LAYER_HIDDEN);
			}
		}

		// setting up mesh modifier & sheath/unsheath weapons
		updateModelFromInventory();

		// setting up shader
		StartCoroutine(doModelAndShaderConfig());
	}

	/// <summary>
	/// Waits one frame before setting shaders. While sneaking, the active model is made transparent
	/// unless it is the equipment model; in every other case shaders are normal. Mounts are then
	/// positioned.
	/// </summary>
	private IEnumerator doModelAndShaderConfig()
	{
		yield return null;
		if (isSneaking == true)
		{
			if (gameModel != gameModelEquip)
			{
				ShaderConfig.configureShaders(gameModel.gameObject, ShaderConfig.ShaderMode.TRANSPARENT);
			}
			else
			{
				ShaderConfig.configureShaders(gameModel.gameObject, ShaderConfig.ShaderMode.NORMAL);
			}
		}
		else
		{
			ShaderConfig.configureShaders(gameModel.gameObject, ShaderConfig.ShaderMode.NORMAL);
		}

		positionMounts();
	}

	public override bool isPlayer()
	{
		return true;
	}

	public override LayerList getWeaponEffectLayerList()
	{
		return effectLayerList;
	}

    public void clearTarget()
    {
        actorTarget = null;
    }

	public override GameActor getPreferredTarget()
	{
		return actorTarget;
	}

	public bool isMyTarget(GameObject obj)
	{
		if (actorTarget == null)
		{
			return false;
		}
		if (actorTarget.gameObject == obj)
		{
		    return true;
		}
		return false;
	}

	/// <summary>
	/// Touching a climbable surface from below or from the side allows climbing; touching default
	/// or world geometry forbids it and ends any climb. Both cases record the contact normal as
	/// groundNormal.
	/// </summary>
	protected void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.gameObject.layer == MyGameMgr.LAYER_CLIMBABLE)
		{
			if ((controller.collisionFlags & CollisionFlags.Below) != 0 ||
				(controller.collisionFlags & CollisionFlags.Sides) != 0)
			{
				canClimbHere = true;
				groundNormal = hit.normal;
			}
		}
		else if (hit.gameObject.layer == MyGameMgr.LAYER_DEFAULT ||
		         hit.gameObject.layer == MyGameMgr.LAYER_WORLD ||
		         hit.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT)
		{
			groundNormal = hit.normal;
			canClimbHere = false;
			isClimbing = false;
		}
	}

	public void setStick(VirtualStick stick)
	{
		this.stick = stick;
	}

	public bool isCriminal()
	{
		// Reputation under 300 marks the player as a criminal; a new game starts at 350, just
		// above the threshold.
		if (reputation < 300)
		{
			return true;
		}
		return false;
	}

	public int getReputation()
	{
		return reputation;
	}

	/// <summary>
	/// Clamps the result to 0..1000, and the message follows the sign of amount rather than the
	/// actual change. From 350, -400 clamps to 0 ("Villainous"); at 1000, +50 stays at 1000 and
	/// still reports an increase.
	/// </summary>
	public void modifyReputation(int amount)
	{
		reputation += amount;
		reputation = Mathf.Clamp(reputation, 0, 1000);

		if (amount >= 0)
		{
			GameEventLog.instance.onGameEvent("Your reputation increased.\n "+getReputationDesc());
		}
		else
		{
			GameEventLog.instance.onGameEvent("Your reputation decreased.\n "+getReputationDesc());
		}

		achievementMgr.onReputationChanged(reputation);
	}

	public void modifyReputationWithMax(int amount, int maxReputation)
	{
		// Like modifyReputation, but the upper bound comes from the caller.
		reputation += amount;
		reputation = Mathf.Clamp(reputation, 0, maxReputation);

		if (amount >= 0)
		{
			GameEventLog.instance.onGameEvent("Your reputation increased.\n "+getReputationDesc());
		}
		else
		{
			GameEventLog.instance.onGameEvent("Your reputation decreased.\n "+getReputationDesc());
		}

		achievementMgr.onReputationChanged(reputation);
	}

	public void setReputation(int amount)
	{
		reputation = amount;
		reputation = Mathf.Clamp(reputation, 0, 1000);

		GameEventLog.instance.onGameEvent("Your reputation changed.\n "+getReputationDesc());

		achievementMgr.onReputationChanged(reputation);
	}

	public string getReputationDesc()
	{
		// Integer division picks the band: 649 gives index 6, "Honorable".
		int index = reputation/100;
		return "Reputation: "+reputation+"\n("+ReputationDesc[index]+")";
	}

	// iap currency
	public int getIapCurrency()
	{
		return iapCurrency;
	}

	public void modifyIapCurrency(int amount)
	{
		// No bound is applied; hasIapCurrency is the check to use before spending.
		iapCurrency += amount;
	}

	public bool hasIapCurrency(int amount)
	{
		if (iapCurrency >= amount)
		{
			return true;
		}
		return false;
	}

	// pickpocket
	public void startPickpocket(GameActor actorTarget)
	{
		MyGameMgr.getInstance().pauseGame();
		GuiInventoryLoot.instance.setInventory(actorTarget.inventory);
		GuiInventoryLoot.instance.setFilterCategory(2);
		GuiInventoryLoot.instance.configure(actorTarget.name+" [Pickpocket]", actorTarget, true);
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_LOOT);
	}

	/// <summary>
	/// Resets every manager, effect, mount and stat to a blank state with default appearance. It
	/// also resets the global game tick and clears the global prefabs.
	/// </summary>
	public void clearGameState()
	{
		MyGameMgr.gameTick = 0;
		inventory.clear();
		questMgr.clear();
		achievementMgr.clear();
		talentMgr.clear();
		gameEffectMgr.clearAll();
		effectRidable = null;
		setCurrentHealth(1);
		setCurrentMana(1);

		// appearance
		setHairColor(new Color(0.5f, 0.25f, 0.03f));
		setSkinColor(new Color(0.8f, 0.8f, 0.8f, 1f));
		setEyeColor(Color.cyan);
		setCustomHair(0);
		indexFace = 0;
		indexFaceDetail = 0;

		// states
		hasDied					= false;

		// attributes
		level = 1;			// total level across all skills/attributes
		iapCurrency = 0;
		reputation = 0;
		isMale = true;
		baseModel = "humanMale1";
		headModel = "head6";
		profession = "Soldier";

		MyGameMgr.getInstance().clearGlobalPrefabs();
	}

	/// <summary>
	/// Stops all animation and forces, then rebuilds the models from the saved gender, base and
	/// head before applying beard, hair and colours, because those calls act on the current models.
	/// Colours are stored as RGB and loaded with alpha 1. The head mesh data is copied to the
	/// equipment model, and stats and managers are loaded last.
	/// </summary>
	public override void onGameLoad()
	{
		// ensure no animation is in progress
		foreach (GameModel gm in listGameModels)
		{
			gm.stopAnimation();
		}
		clearAppliedForce();
		isSwimming = false;
		isSneaking = false;
		setMoveSpeedScale(1f);

		LogMgr.log(LogMgr.LogLevel.RELEASE, MyGameMgr.LOG_DATA, "player onGameLoad");
		DataTable t = getDataTable();
		Debug.Log(t.ToString());
		isMale					= t.getBool(PROP_IS_MALE, true);
		baseModel				= t.getString(PROP_BASE_MODEL, string.Empty);
		headModel				= t.getString(PROP_HEAD_MODEL, string.Empty);
		profession				= t.getString(PROP_PROFESSION, string.Empty);
		indexFace				= t.getInt(PROP_FACE, 0);
		indexFaceDetail			= t.getInt(PROP_FACE_DETAIL, 0);
		refreshPlayerModels();
		setCustomBeard(t.getInt(PROP_CUSTOM_BEARD));
		setCustomHair(t.getInt(PROP_CUSTOM_HAIR));
		Vector3 vColorHair	= t.getVector3(PROP_HAIR_COLOR);
		Color colorHair		= new Color(vColorHair.x, vColorHair.y, vColorHair.z, 1f);
		setHairColor(colorHair);
		Vector3 vColorSkin	= t.getVector3(PROP_SKIN_COLOR);
		Color colorSkin		= new Color(vColorSkin.x, vColorSkin.y, vColorSkin.z, 1f);
		setSkinColor(colorSkin);
		Vector3 vColorEyes	= t.getVector3(PROP_EYE_COLOR);
		Color colorEyes		= new Color(vColorEyes.x, vColorEyes.y, vColorEyes.z, 1f);
		setEyeColor(colorEyes);

		// skin - needs to happen before we init sliders which conflict with face modifications
		MeshModMgr meshModMgr = gameModelThird.getCustomHeadMeshModMgr();
		if (meshModMgr != null)
		{
			meshModMgr.loadData(t);
			meshModMgr.recalcMesh();

			MeshModMgr meshModMgrEquip = gameModelEquip.getCustomHeadMeshModMgr();
			meshModMgrEquip.copyMeshModifierDataFrom(meshModMgr);
		}

		// location
		currentScene			= t.getString(PROP_CURRENT_SCENE);
		myTransform.position 	= t.getVector3(PROP_POSITION);
		print("restore player position: "+myTransform.position);
		myTransform.rotation 	= Quaternion.Euler(0, t.getFloat(PROP_FACING), 0);
		if (swipeLook)
		{
			swipeLook.setInitialCameraPosition(false);
		}
		
		// attributes
		level 							= t.getInt(PROP_LEVEL, 1);
		xp 								= t.getFloat(PROP_XP, 0f);
		actionPanel.loadData(t);
		inventory.loadData(t);
		attMgr.loadData(t);
		questMgr.loadData(t);
		achievementMgr.loadData(t);
		talentMgr.loadData(t);
		setCurrentHealth(t.getInt(PROP_CURRENT_HEALTH));
		setCurrentMana(t.getInt(PROP_CURRENT_MANA));
		reputation 						= t.getInt(PROP_REPUTATION);
		iapCurrency 					= t.getInt(PROP_IAP_CURRENCY);

		printStats("OnGameLoad");
	}

	protected void refreshPlayerModels()
	{
		// The first-person body depends only on gender; the third-person and equipment bodies use
		// baseModel.
		string modelName = GameModel.MODEL_FIRST_PERSON_MALE;
		if (isMale == false)
		{
			modelName = GameModel.MODEL_FIRST_PERSON_FEMALE;
		}
		createModels(GameModel.PLAYER_MODEL_BASE+modelName, GameModel.PLAYER_MODEL_BASE+baseModel, headModel);
	}

	/// <summary>
	/// Clears the table before writing, so keys such as the ride effect exist only when their state
	/// applies. Every key written here has a matching read in onGameLoad, or in OnLevelWasLoaded
	/// for the ride keys.
	/// </summary>
	public override void onGameSave()
	{
		LogMgr.log(LogMgr.LogLevel.RELEASE, MyGameMgr.LOG_DATA, "player onGameSave");
		DataTable t = getDataTable();
		t.clear();
		t.setBool(PROP_IS_MALE, isMale);
		t.setString(PROP_BASE_MODEL, baseModel);
		t.setString(PROP_HEAD_MODEL, headModel);
		t.setString(PROP_PROFESSION, profession);
		t.setInt(PROP_FACE, indexFace);
		t.setInt(PROP_FACE_DETAIL, indexFaceDetail);
		t.setInt(PROP_CUSTOM_BEARD, indexCustomBeard);
		t.setInt(PROP_CUSTOM_HAIR, indexCustomHair);
		t.setVector3(PROP_HAIR_COLOR, new Vector3(colorHair.r, colorHair.g, colorHair.b));
		t.setVector3(PROP_SKIN_COLOR, new Vector3(colorSkin.r, colorSkin.g, colorSkin.b));
		t.setVector3(PROP_EYE_COLOR, new Vector3(colorEyes.r, colorEyes.g, colorEyes.b));

		MeshModMgr meshModMgr = gameModelThird.getCustomHeadMeshModMgr();
		if (meshModMgr != null)
		{
			meshModMgr.saveData(t);
		}
		
		t.setInt(PROP_CURRENT_HEALTH, currentHealth);
		t.setInt(PROP_CURRENT_MANA, currentMana);
		t.setInt(PROP_LEVEL, level);
		t.setFloat(PROP_XP, xp);
		t.setInt(PROP_REPUTATION, reputation);
		t.setInt(PROP_IAP_CURRENCY, iapCurrency);
		t.setString(PROP_CURRENT_SCENE, currentScene);
		t.setVector3(PROP_POSITION, myTransform.position);
		t.setFloat(PROP_FACING, myTransform.eulerAngles.y);
		print("saved player position: "+myTransform.position);

		actionPanel.saveData(t);
		inventory.saveData(t);
		attributeMgr.saveData(t);
		questMgr.saveData(t);
		achievementMgr.saveData(t);
		talentMgr.saveData(t);

		if (isRiding == true)
		{
			string ridableId = effectRidable.def.id;
			t.setString(PROP_RIDE_EFFECT_ID, ridableId);
			t.setString(PROP_RIDE_EFFECT_DATA, effectRidable.sData);
			print("saving ride effect: "+ridableId);
		}

		printStats("OnGameSave");
	}

	public override void onPrefabAttached(PrefabDef prefabDef)
	{
		// Hair is hidden on all three models while anything is attached to the "helm" mount and
		// shown again when it is detached.
		if (prefabDef.mountName == "helm")
		{
			// hide the hair when the player is wearing a helm
			foreach (GameModel gm in listGameModels)
			{
				gm.setHairVisible(false);
			}
		}
	}

	public override void onPrefabDetached(PrefabDef prefabDef)
	{
		if (prefabDef.mountName == "helm")
		{
			// show the hair again when the helm is removed
			foreach (GameModel gm in listGameModels)
			{
				gm.setHairVisible(true);
			}
		}
	}
	
	protected void printStats(string s)
	{
		// Logs position and facing angle with a caller tag, used around save, load and teleport.
		print(s+": "+myTransform.position.ToString()+" : "+myTransform.rotation.eulerAngles.y);
	}

	protected void OnDrawGizmos()
	{
		// Draws a cyan wire sphere of radius 1 at the player's position in the editor view.
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, 1.0f);
	}
}
