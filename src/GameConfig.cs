/*
 * Holds static game settings, a table of scenes, and the steps that start, load and label save
 * games. The static constructor fills a name-to-SceneInfo map, and both getSceneInfo overloads
 * read it. createNewGame and loadGame record the active slot, reset the player and then hand off
 * to GameState. getSaveGameDescSuffix writes the player's level and scene id into a string, and
 * getSaveDesc parses those two fields back out of a save filename to label a slot. When
 * enableDebug is set, the debug fields send a new game to a preset scene with set quests, items
 * and reputation.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneInfo {
	
	public int sceneId;
	public string sceneName;
	public string sceneDesc;
	public bool isOutdoors = false;
	public bool allowRiding = true;
	public bool allowFastTravel = true;
	
	/// <summary>
	/// This overload leaves isOutdoors false; no constructor changes allowRiding or
	/// allowFastTravel, so they stay true.
	/// </summary>
	public SceneInfo(int sceneId, string sceneName, string sceneDesc) {
		this.sceneId = sceneId;
		this.sceneName = sceneName;
		this.sceneDesc = sceneDesc;
		isOutdoors = false;
	}
	
	public SceneInfo(int sceneId, string sceneName, string sceneDesc, bool isOutdoors) {
		this.sceneId = sceneId;
		this.sceneName = sceneName;
		this.sceneDesc = sceneDesc;
		this.isOutdoors = isOutdoors;
	}
}

public class GameConfig {
	
	public static bool enableDebug = false;

	public static string INTRO_SCENE = "IntroMine";
	public static Vector3 INTRO_START_POS = new Vector3(1908.368f, -131.8734f, 144.2881f);
	public static float INTRO_START_FACING = 0;
	
	public static string DEBUG_GAME_START_SCENE = "apartment1";
	public static Vector3 DEBUG_GAME_START_POS = new Vector3(-0.6f, 0.25f, -2.95f);
	public static float DEBUG_GAME_START_FACING = 127;
	public static int DEBUG_GAME_START_LEVEL = 12;
	public static string DEBUG_GAME_PROFESSION = "Soldier";

	
	public static int activeSlotIndex;
	
	public static bool linkToTarget = false;
	public static string linkTargetName = null;
	
	public static QuestDebug[] debugQuestData;
	public static string[] debugItems = null;
	public static int debugReputation = 350;
	
	protected static Dictionary<string, SceneInfo> dictSceneInfo = new Dictionary<string, SceneInfo>();
	
	
	/// <summary>
	/// Dictionary.Add throws on a repeated key, so every scene name must be unique or type
	/// initialization fails; ids should be unique too, since getSceneInfo(int) returns the first
	/// match.
	/// </summary>
	static GameConfig() {

		dictSceneInfo.Add("IntroMine", new SceneInfo(1, "IntroMine", "Intro"));
		dictSceneInfo.Add("mine", new SceneInfo(2, "mine", "Mining Site"));
		dictSceneInfo.Add("apartment1", new SceneInfo(3, "apartment1", "Aurora Colony"));
		dictSceneInfo.Add("colonylighting", new SceneInfo(4, "colonylighting", "Aurora Colony"));
		dictSceneInfo.Add("introOffice", new SceneInfo(5, "introOffice", "Governor's Office"));
		dictSceneInfo.Add("alphaSector", new SceneInfo(6, "alphaSector", "Alpha Sector", true));
		dictSceneInfo.Add("deltaSector", new SceneInfo(7, "deltaSector", "Delta Sector", true));
		dictSceneInfo.Add("mechacity", new SceneInfo(8, "mechacity", "Omega Sector", true));
		dictSceneInfo.Add("gammaSector", new SceneInfo(9, "gammaSector", "Gamma Sector", true));
		dictSceneInfo.Add("shardvalley", new SceneInfo(10, "shardvalley", "Shard Valley", true));
		dictSceneInfo.Add("NFC-interior", new SceneInfo(11, "NFC-interior", "New Fire City"));
		dictSceneInfo.Add("underground lake", new SceneInfo(12, "underground lake", "Underground Lake"));
		dictSceneInfo.Add("maintenance area",new SceneInfo(13, "maintenance area", "Maintenance Tunnels"));
		dictSceneInfo.Add("hospital", new SceneInfo(14, "hospital", "Medical Facility"));
		dictSceneInfo.Add("outpost", new SceneInfo(15, "outpost", "Outpost"));
		dictSceneInfo.Add("bunker", new SceneInfo(16, "bunker", "Command Bunker"));
		dictSceneInfo.Add("endMine", new SceneInfo(17, "endMine", "Mining Mission"));
		dictSceneInfo.Add("interior01", new SceneInfo(18, "interior01", "Mercenary Base"));
		
		dictSceneInfo.Add("hive", new SceneInfo(19, "hive", "Alien Hive"));
		dictSceneInfo.Add("alien temple", new SceneInfo(20, "alien temple", "Alien Temple"));
	}
	
	public static void createNewGame(int slotIndex) {
		activeSlotIndex = slotIndex;
		LogMgr.log(MyGameMgr.LOG_SYSTEM, "Creating new game");
		
		// Stored data and player state are cleared before the player is reinitialized, and the
		// start location is set before the closing save, so the first save already holds it.
		GameDataMgr.dataMgr.clearAllData();
		GameActorPlayer.instance.clearGameState();
		GameActorPlayer.instance.initForNewGame();
		
		if (enableDebug) {
			GameActorPlayer.instance.setWorldLocation(DEBUG_GAME_START_SCENE, DEBUG_GAME_START_POS,DEBUG_GAME_START_FACING);
			
			if (debugQuestData != null) {
				// For each debug quest, the quest is added, its listed steps are activated, and
				// only then is it marked complete if flagged.
				for (int i = 0; i < debugQuestData.Length; i++) {
					GameActorPlayer.instance.questMgr.addQuest(debugQuestData[i].questId);
					QuestInstance quest = GameActorPlayer.instance.questMgr.getQuestInstance(debugQuestData[i].questId);
					for (int j = 0; j < debugQuestData[i].activeSteps.Length; j++) {
						quest.addActiveStep(debugQuestData[i].activeSteps[j]);
					}
					if (debugQuestData[i].isCompleted) {
						GameActorPlayer.instance.questMgr.setComplete(debugQuestData[i].questId);
					}
				}
			}
			
			if (debugItems != null) {
				for (int i = 0; i < debugItems.Length; i++) {
					ItemDef def = ItemDefMgr.getItemDef(debugItems[i]);
					if (def != null) {
						GameActorPlayer.instance.inventory.addItemInstance(def);
					}
					else {
						Debug.Log("Debug item def not found: "+debugItems[i]);
					}
				}
			}
			GameActorPlayer.instance.setReputation(debugReputation);
		}
		else {
			GameActorPlayer.instance.setWorldLocation(INTRO_SCENE, INTRO_START_POS, INTRO_START_FACING);
		}
		
		// Both the debug and normal paths save to the slot at once.
		GameState.saveGame(activeSlotIndex);
	}
	
	public static void loadGame(int slotIndex, string filename) {
		activeSlotIndex = slotIndex;
		
		GameActorPlayer.instance.clearGameState();
		
		// A null filename loads the slot's default save; otherwise the named file is loaded for
		// that slot.
		if (filename == null) {
			GameState.loadGame(activeSlotIndex);
		}
		else {
			GameState.loadGame(activeSlotIndex, filename);
		}
	}
	
	public static void setLinkTarget(string targetObjectName) {
		linkToTarget = true;
		linkTargetName = targetObjectName;
	}
	
	public static void clearLinkTarget() {
		linkToTarget = false;
		linkTargetName = string.Empty;
	}
	
	public static void launchGameLoader() {
		Application.LoadLevel("GameLoader");
	}
	
	/// <summary>
	/// Exact-key lookup; an unregistered name, including the "Unknown" placeholder used below,
	/// returns null.
	/// </summary>
	public static SceneInfo getSceneInfo(string sceneName) {
		SceneInfo info = null;
		if (dictSceneInfo.TryGetValue(sceneName, out info)) {
			return info;
		}
		return null;
	}
	
	/// <summary>
	/// Linear scan over the values, which is enough for the twenty registered scenes.
	/// </summary>
	public static SceneInfo getSceneInfo(int sceneId) {
		foreach (SceneInfo info in dictSceneInfo.Values) {
			if (info.sceneId == sceneId) {
				return info;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds "_level_sceneId"; for example, level 12 in apartment1 gives "_12_3", while an
	/// unregistered scene gives "_999", which getSaveDesc later shows as an unknown location.
	/// </summary>
	public static string getSaveGameDescSuffix() {
		System.Text.StringBuilder buff = new System.Text.StringBuilder();
		buff.Append("_"+GameActorPlayer.instance.level);
		string currScene = GameActorPlayer.instance.currentScene;
		// A null scene name is replaced before the lookup because Dictionary throws on a null key.
		if ((currScene == null) || (currScene == string.Empty)) {
			currScene = "Unknown";	
		}
		SceneInfo sInfo = getSceneInfo(currScene);
		if (sInfo == null) {
			buff.Append("_999");
		}
		else {
			buff.Append("_"+sInfo.sceneId);
		}
		return buff.ToString();
	}
	
	public static string getSaveDesc(int slotIndex) {
		
		// If this filename lookup yields null, the slot reads "Empty".
		return getSaveDesc(FileMgr.getNewestSaveGameFilename(slotIndex));
	}
	
	/// <summary>
	/// Needs at least four underscore-separated parts, with the level at index 2 and the scene id
	/// at index 3, both integers, or int.Parse throws FormatException. Parts ending in "12" and "3"
	/// give "Level 12" and "Aurora Colony" on a second line; id 999 gives "Unknown".
	/// </summary>
	public static string getSaveDesc(string filename) {
		if (filename == null) {
			return "Empty";
		}
		string desc = string.Empty;
		string[] v = filename.Split(new char[] {'_'});
		if (v.Length < 4) {
			return "Unknown";
		}
		int sceneId = int.Parse(v[3]);
		string level = v[2];
		int nLevel = int.Parse(level);
		
		if (getSceneInfo(sceneId) != null) {
			return desc+"Level "+nLevel+"\n"+getSceneInfo(sceneId).sceneDesc;
		}
		return desc+"Level "+nLevel+"\nUnknown";
	}
}
