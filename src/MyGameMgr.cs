/*
 * The game's manager (a GameMgr, kept across scenes from the start scene on). Holds the game's
 * constants (layers and layer masks, GUI tags, log subjects, option keys), the global state
 * (menu, loading, play), the option values read from PlayerPrefs at start and applied by
 * applyOptions, the game clock (one tick a second while playing, 1440 ticks a day), and the
 * services the game asks of it: messages through the event log, scene loading, fast travel,
 * return to the main menu, the damage and experience formulas, world items, global prefabs
 * (vehicles that live across scenes), world height, camera mode push/pop for cut-scenes and a
 * delayed callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyGameMgr : GameMgr
{
	public enum GlobalState
	{
		MENU,
		LOADING,
		PLAY
	}

	public enum ShadowMode
	{
		SIMPLE,
		ADVANCED
	}

	// layers (GUI layers are SimpleGUI's, 28-31)
	public static int LAYER_DEFAULT = 0;
	public static int LAYER_WORLD = 8;
	public static int LAYER_WORLD_OBJECT = 9;
	public static int LAYER_PLAYER = 10;
	public static int LAYER_PLAYER_MODEL = 11;
	public static int LAYER_ENEMY = 12;
	public static int LAYER_FRIENDLY = 13;
	public static int LAYER_NPC_MODEL = 14;
	public static int LAYER_DEAD = 15;
	public static int LAYER_PROJECTILE = 16;
	public static int LAYER_ACTIVATABLE = 17;
	public static int LAYER_CLIMBABLE = 18;
	public static int LAYER_WORLD_PHYSICS = 19;
	public static int LAYER_WORLD_OVERLAY = 20;
	public static int LAYER_HIDDEN = 21;
	public static int LAYER_GUI_TEXTURE = 22;

	public static int layerMaskWorld = (1 << LAYER_WORLD) | (1 << LAYER_WORLD_OBJECT);
	public static int layerMaskWorldWithDefault = layerMaskWorld | (1 << LAYER_DEFAULT);
	public static int layerMaskWorldAndActivatable = layerMaskWorld | (1 << LAYER_ACTIVATABLE);
	public static int layerMaskNpc = (1 << LAYER_ENEMY) | (1 << LAYER_FRIENDLY);
	public static int layerMaskTarget = layerMaskWorld | (1 << LAYER_NPC_MODEL) | (1 << LAYER_WORLD_PHYSICS);
	public static int layerMaskCancelAutoMove = layerMaskWorld | layerMaskNpc | (1 << LAYER_ACTIVATABLE);

	// GUI tags
	public static string TAG_GUI_GAME = "GuiGame";
	public static string TAG_GUI_MAIN_MENU = "GuiMainMenu";
	public static string TAG_GUI_MAIN_MENU_SIMPLE = "GuiMainMenuSimple";
	public static string TAG_GUI_AD = "GuiAd";
	public static string TAG_GUI_GAME_OVER = "GuiGameOver";
	public static string TAG_GUI_LOOT = "GuiLoot";
	public static string TAG_GUI_REWARD = "GuiReward";
	public static string TAG_GUI_TRADE_SPECIAL = "GuiTradeSpecial";
	public static string TAG_GUI_DIALOG_OPTIONS = "GuiDialogOptions";
	// object tag of rigidbodies that explosions and telekinesis wake
	public static string TAG_WAKE_ON_FORCE = "WakeOnForce";

	// log subjects
	public static string LOG_SYSTEM = "System";
	public static string LOG_DATA = "Data";
	public static string LOG_COMBAT = "Combat";

	// option keys (PlayerPrefs)
	public static string OPTION_MUSIC_VOLUME = "OptionMusicVolume";
	public static string OPTION_SENSITIVITY = "OptionSensitivity";
	public static string OPTION_GRAPHICS_QUALITY = "OptionGraphicsQuality";
	public static string OPTION_VIEW_DISTANCE = "OptionViewDistance";
	public static string OPTION_INVERTY = "OptionInvertY";
	public static string OPTION_AUTO_AIM = "OptionAutoAim";
	public static string OPTION_ATTACK_STYLE = "OptionAttackStyle";
	public static string OPTION_DIFFICULTY = "OptionDifficulty";

	public static float DEFAULT_MUSIC_VOLUME = 0.4f;
	public static float DEFAULT_SENSITIVITY = 0.6f;
	public static float DEFAULT_DIFFICULTY = 0.34f;
	// look sensitivity at a slider value of 1 (0.6 gives SwipeLook's own 30)
	public static float SENSITIVITY_SCALE = 50f;

	public static int ATTACK_STYLE_BUTTON = 0;
	public static int ATTACK_STYLE_SWIPE = 1;
	public static string[] ATTACK_STYLE_DESC = { "Button", "Swipe" };
	public static int ATTACK_STYLE = ATTACK_STYLE_BUTTON;

	public static bool optionInvertY = false;
	public static bool optionAutoAim = true;
	public static int optionGraphicsQuality = STANDARD_QUALITY;
	public static float optionDifficulty = DEFAULT_DIFFICULTY;

	public static int SHADER_LOD_LOW = 100;
	public static int SHADER_LOD_HIGH = 300;

	// far plane factor from the view distance option (1 at the default)
	public static float VIEW_FACTOR = 1f;
	public static float DEFAULT_NPC_RANGE = 60f;
	public static float maxNpcRange = DEFAULT_NPC_RANGE;
	public static float CRIME_WITNESS_RANGE = 15f;

	public static int TICKS_PER_DAY = 1440;
	public static int gameTick;

	public static GlobalState globalState = GlobalState.MENU;
	public static ShadowMode shadowMode = ShadowMode.SIMPLE;
	public static bool isVR = false;
	public static IconConfigMgr gameIconMgr;

	public AudioClip clipTake;
	public AudioClip clipBlock;
	public AudioClip clipParry;
	public AudioClip clipSheatheMelee;
	public AudioClip clipShieldHit;
	public AudioClip clipShieldDestroy;
	public Material matEnhancement;
	public Material shadowBlobMaterial;
	public GameObject objImageEffectMgr;
	public GUIText txtGameTip;
	public SimpleText txtTegraInfo;
	public GuiFader guiFader;
	public Camera camPostGui;

	protected Dictionary<string, GlobalPrefab> dictGlobalPrefabs = new Dictionary<string, GlobalPrefab>();
	protected Stack<CameraMgr.Mode> stackCameraMode = new Stack<CameraMgr.Mode>();
	protected LocationDef locTravel;

	public static MyGameMgr getInstance()
	{
		return (MyGameMgr)instance;
	}

	public static string getStartGameSceneName()
	{
		return "StartGame";
	}

	protected override void Awake()
	{
		base.Awake();
		globalState = GlobalState.MENU;
		gameTick = 0;
		gameIconMgr = GetComponent<IconConfigMgr>();
		loadOptions();
	}

	void Start()
	{
		applyOptions();
	}

	// ---------------------------------------------------------------- options

	public static float getViewDistanceDefault()
	{
		return 0.5f;
	}

	public static void loadOptions()
	{
		optionInvertY = GameUtil.convertIntToBool(PlayerPrefs.GetInt(OPTION_INVERTY, 0));
		optionAutoAim = GameUtil.convertIntToBool(PlayerPrefs.GetInt(OPTION_AUTO_AIM, 1));
		ATTACK_STYLE = PlayerPrefs.GetInt(OPTION_ATTACK_STYLE, ATTACK_STYLE_BUTTON);
		optionGraphicsQuality = PlayerPrefs.GetInt(OPTION_GRAPHICS_QUALITY, getDefaultGraphicsQuality());
		optionDifficulty = PlayerPrefs.GetFloat(OPTION_DIFFICULTY, DEFAULT_DIFFICULTY);
		VIEW_FACTOR = 0.5f + PlayerPrefs.GetFloat(OPTION_VIEW_DISTANCE, getViewDistanceDefault());
	}

	public void applyOptions()
	{
		loadOptions();

		if (MusicMgr.instance != null)
		{
			MusicMgr.instance.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(OPTION_MUSIC_VOLUME, DEFAULT_MUSIC_VOLUME);
		}

		GameObject objSwipeLook = GameObject.Find("SwipeLook");
		if (objSwipeLook != null)
		{
			objSwipeLook.GetComponent<SwipeLook>().sensitivity = PlayerPrefs.GetFloat(OPTION_SENSITIVITY, DEFAULT_SENSITIVITY) * SENSITIVITY_SCALE;
		}

		shadowMode = (optionGraphicsQuality >= HIGH_QUALITY) ? ShadowMode.ADVANCED : ShadowMode.SIMPLE;
		QualitySettings.SetQualityLevel(optionGraphicsQuality >= HIGH_QUALITY ? 3 : 2, true);

		if (globalState == GlobalState.PLAY && GameActorPlayer.instance != null)
		{
			GameActorPlayer.instance.updateViewFactor();
		}
	}

	// ---------------------------------------------------------------- game clock

	protected override bool isGameClockRunning()
	{
		return globalState == GlobalState.PLAY;
	}

	protected override void onGameClockTick()
	{
		gameTick++;
	}

	public static float getPercentDay()
	{
		return (gameTick % TICKS_PER_DAY) / (float)TICKS_PER_DAY;
	}

	public static string getTimeDesc(int tick)
	{
		int minutes = tick % TICKS_PER_DAY;
		return "Day " + (tick / TICKS_PER_DAY + 1) + " " + (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00");
	}

	public bool timeElapsedSinceUnpause(float t)
	{
		return Time.realtimeSinceStartup - timeUnpause > t;
	}

	// ---------------------------------------------------------------- messages and GUI

	public void showMessage(string msg)
	{
		GameEventLog.instance.onGameEvent(msg);
	}

	public void showMessage(string msg, float duration)
	{
		GameEventLog.instance.onGameEvent(msg, duration);
	}

	public GuiFader getGuiFader()
	{
		return guiFader;
	}

	public void showPlayerModelGui()
	{
		GameUtil.setActiveState(GameActorPlayer.instance.getModelEquip().gameObject, true);
	}

	public void hidePlayerModelGui()
	{
		GameUtil.setActiveState(GameActorPlayer.instance.getModelEquip().gameObject, false);
	}

	// the 3D world map is drawn by the camera after the GUI's
	public void configPostGuiCamWorldMap()
	{
		camPostGui.enabled = true;
	}

	public static void cullLayer(Camera cam, int layer)
	{
		SimpleGUI.cullLayer(cam, layer);
	}

	// ---------------------------------------------------------------- camera modes

	public void pushCameraMode()
	{
		stackCameraMode.Push(CameraMgr.instance.cameraModeId);
	}

	public void popCameraMode()
	{
		if (stackCameraMode.Count > 0)
		{
			CameraMgr.instance.cameraModeId = stackCameraMode.Pop();
		}
	}

	// ---------------------------------------------------------------- scenes

	public void loadScene(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}

	// fades out, then moves the player to the location's target object: here, or in its scene
	// through the game loader
	public void travelToLocation(LocationDef loc, float fadeTime)
	{
		locTravel = loc;
		SimpleGUI.instance.hideAllElements();
		GuiFadeMgr.instance.fadeOut(0f, fadeTime, gameObject);
	}

	public void onFadeOutStart()
	{
	}

	public void onFadeOutComplete()
	{
		LocationDef loc = locTravel;
		locTravel = null;
		if (loc == null)
		{
			return;
		}

		if (loc.sceneName == Application.loadedLevelName)
		{
			GameObject target = GameObject.Find(loc.targetObjectName);
			GameActorPlayer.instance.setWorldPositionAndRotation(target.transform.position, target.transform.rotation);
			updateNearbyNpcs(false);
			SimpleGUI.instance.showElementsWithTag(TAG_GUI_GAME);
			GuiFadeMgr.instance.fadeIn(0f, 1f, GameActorPlayer.instance.gameObject);
			return;
		}

		GameState.saveGame(GameConfig.activeSlotIndex);
		GameActorPlayer.instance.currentScene = loc.sceneName;
		GameConfig.setLinkTarget(loc.targetObjectName);
		globalState = GlobalState.LOADING;
		notifyChangeScene();
		keepAcrossScenes();
		GameConfig.launchGameLoader();
	}

	public void returnToMainMenu()
	{
		if (isGamePaused())
		{
			unpauseGame();
		}
		SimpleGUI.instance.hideAllElements();
		notifyChangeScene();
		globalState = GlobalState.MENU;
		GameConfig.clearLinkTarget();
		keepAcrossScenes();
		Application.LoadLevel("MainMenu");
	}

	// the camera may have been moved out from under the player since it was last kept
	public void keepAcrossScenes()
	{
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(GameActorPlayer.instance.gameObject);
		DontDestroyOnLoad(Camera.main.gameObject);
	}

	// ---------------------------------------------------------------- NPCs

	// NPCs within range of the player (all of them when updateAll) run their AI on the next frame
	public void updateNearbyNpcs(bool updateAll)
	{
		Vector3 pos = GameActorPlayer.instance.myTransform.position;
		foreach (Registration r in listRegistered)
		{
			if (r.gb == null)
			{
				continue;
			}
			GameActorNpc npc = r.gb.GetComponent<GameActorNpc>();
			if (npc != null && (updateAll || Vector3.Distance(npc.myTransform.position, pos) <= maxNpcRange))
			{
				r.timeNextUpdate = 0f;
			}
		}
	}

	public bool isCrimeWitnessed()
	{
		Vector3 pos = GameActorPlayer.instance.myTransform.position;
		foreach (GameActorNpc npc in GameActorNpc.listAllNpc)
		{
			if (npc != null && !npc.isDead() && npc.gameObject.layer == LAYER_FRIENDLY &&
				npc.isInRangePosition(pos, CRIME_WITNESS_RANGE) && npc.isPositionInView(pos))
			{
				return true;
			}
		}
		return false;
	}

	// ---------------------------------------------------------------- formulas

	// damage and skill grow with level: 10 at level 1, 5 more each level, at most 100
	public static int getMaxSkillLevel(int level)
	{
		return Mathf.Min(100, 5 + level * 5);
	}

	// 100 xp make a level: 5 equal-level kills at level 1, more as the player rises
	public static float getBaseKillXpValue(int level)
	{
		return 100f / (level + 4);
	}

	// a fifth more per level the npc is above the player, a fifth less per level below
	public static float calcXpNpcKill(int playerLevel, int npcLevel, float baseXp)
	{
		return baseXp * Mathf.Clamp(1f + (npcLevel - playerLevel) * 0.2f, 0.1f, 3f);
	}

	public static Vector2 getDamageRange(GameActorPlayer player, ItemInstance item)
	{
		return calcDamageRange(player, item.def, item.currentTechLevel);
	}

	// weapon power, +10% per tech level, +1% per skill point and damage bonus point, +-25% spread
	protected static Vector2 calcDamageRange(GameActor actor, ItemDef def, int techLevel)
	{
		Attribute.AttributeId bonus = def.type == ItemDef.ItemType.WEAPON_MELEE ?
			Attribute.AttributeId.MELEE_DAMAGE_BONUS : Attribute.AttributeId.RANGE_DAMAGE_BONUS;
		float dmg = def.power * (1f + 0.1f * (techLevel - 1));
		dmg *= 1f + 0.01f * actor.attMgr.getAttributeValue(def.attId);
		dmg *= 1f + 0.01f * actor.attMgr.getAttributeValue(bonus);
		float spread = 0.25f * def.variance;
		return new Vector2(dmg * (1f - spread), dmg * (1f + spread));
	}

	// a roll in the weapon's range, reduced by the target's armor (scaled by the hit zone), and
	// scaled by the difficulty option (1 at the default) against the player or for the player
	public int calcWeaponDamage(GameActor target, ActorWeapon weapon, float armorFactor)
	{
		ItemInstance item = weapon.getItemInstanceWeapon();
		ItemDef def = item != null ? item.def : weapon.getItemDefWeapon();
		Vector2 range = calcDamageRange(weapon.actor, def, item != null ? item.currentTechLevel : def.techLevel);
		float dmg = Random.Range(range.x, range.y);

		float armor = (target.getPassiveArmorRating() + target.inventory.getTotalArmor()) * armorFactor;
		dmg *= 100f / (100f + armor);

		float difficultyFactor = 0.5f + 1.5f * optionDifficulty;
		if (target.isPlayer())
		{
			dmg *= difficultyFactor;
		}
		else if (weapon.actor.isPlayer())
		{
			dmg *= 2f - difficultyFactor;
		}
		return (int)System.Math.Round(dmg);
	}

	// ---------------------------------------------------------------- world items

	// the world model of an item (itemsWorld/<its gui model>), a WorldItem of that item
	public static GameObject createWorldItem(ItemDef def, Vector3 pos, Quaternion rot)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load(ItemDefMgr.RESOURCE_WORLD_BASE + def.guiPrefabName), pos, rot);
		go.GetComponent<WorldItem>().itemId = def.id;
		return go;
	}

	// lets a dropped item fall: physics takes it, or it is put on the ground below it
	public static void dropWorld(GameObject go)
	{
		Rigidbody rb = go.GetComponent<Rigidbody>();
		if (rb != null)
		{
			rb.isKinematic = false;
			rb.WakeUp();
			return;
		}
		float height;
		if (getInstance().getWorldHeight(go.transform.position, out height))
		{
			Vector3 pos = go.transform.position;
			pos.y = height;
			go.transform.position = pos;
		}
	}

	public bool getWorldHeight(Vector3 pos, out float height)
	{
		return getWorldHeight(1f, pos, out height);
	}

	public bool getWorldHeight(float rayStartOffset, Vector3 pos, out float height)
	{
		int layerHit;
		return getWorldHeight(rayStartOffset, pos, 1000f, layerMaskWorldWithDefault, out height, out layerHit);
	}

	public bool getWorldHeight(float rayStartOffset, Vector3 pos, float maxDistance, int layerMask, out float height, out int layerHit)
	{
		RaycastHit hit;
		if (Physics.Raycast(pos + Vector3.up * rayStartOffset, Vector3.down, out hit, maxDistance, layerMask))
		{
			height = hit.point.y;
			layerHit = hit.collider.gameObject.layer;
			return true;
		}
		height = pos.y;
		layerHit = -1;
		return false;
	}

	// ---------------------------------------------------------------- global prefabs

	public void addGlobalPrefab(GlobalPrefab gp)
	{
		dictGlobalPrefabs[gp.globalId] = gp;
	}

	public GlobalPrefab getGlobalPrefab(string id)
	{
		GlobalPrefab gp = null;
		dictGlobalPrefabs.TryGetValue(id, out gp);
		return gp;
	}

	public void clearGlobalPrefabs()
	{
		foreach (GlobalPrefab gp in dictGlobalPrefabs.Values)
		{
			gp.clearGameObject();
		}
		dictGlobalPrefabs.Clear();
	}

	// creates the global prefabs that belong in the loaded scene and are not there yet
	public void initGlobalPrefabs()
	{
		foreach (GlobalPrefab gp in dictGlobalPrefabs.Values)
		{
			if (gp.scene != Application.loadedLevelName || gp.getObject() != null)
			{
				continue;
			}
			GameObject go = (GameObject)Instantiate(Resources.Load(gp.prefabName), gp.pos, Quaternion.Euler(gp.rot));
			gp.setGameObject(go);
			Vehicle vehicle = go.GetComponentInChildren<Vehicle>();
			if (vehicle != null)
			{
				vehicle.initGlobalPrefab(gp);
			}
		}
	}

	// ---------------------------------------------------------------- callbacks

	public void invokeCallbackGameObject(float delay, CallbackGameObject callback, GameObject obj)
	{
		StartCoroutine(doCallbackGameObject(delay, callback, obj));
	}

	protected IEnumerator doCallbackGameObject(float delay, CallbackGameObject callback, GameObject obj)
	{
		yield return new WaitForSeconds(delay);
		callback(obj);
	}
}
