/*
 * Holds the player's started quests, advances them every game tick outside cutscenes, reports
 * progress to the event log and saves or loads them through a DataTable. It registers with GameMgr
 * in Awake and subscribes to the player's inventory at init level THREE, so item pickups can echo
 * quest goals. One quest id is tracked at a time; its current step supplies the map marker, and
 * CompareQuests puts it first when sorting. Completion is set only through setComplete, which also
 * notifies the achievement manager.
 */
using System.Collections.Generic;
using UnityEngine;


public class QuestMgr : GameBehaviour, InventoryListener {
	public static string PROP_QUEST_COUNT = "QuestCount";
	public static string PROP_TRACK_QUEST = "TrackQuestId";
	
	protected QuestInstance qiTmp;
	
	protected List<QuestInstance> listQuests = new List<QuestInstance>();
	/// <summary>
	/// Defaults to "Main"; addQuestInstance switches tracking to a new quest only when this fails
	/// Util.isValid.
	/// </summary>
	protected string trackQuestId = "Main";
	
	protected QuestInstance scratchQuestInstance;

	/// <summary>
	/// Sort order is the tracked quest first, then "Main", then unfinished before finished, then by
	/// name. With "Main" tracked and unfinished quests named Bandits and Wolves the order is Main,
	/// Bandits, Wolves; once Bandits is finished it moves after Wolves.
	/// </summary>
	public static int CompareQuests(QuestInstance qi1, QuestInstance qi2) {
		string trackedId = GameActorPlayer.instance.questMgr.getTrackedQuestId();
		if (trackedId != null)
		{
			if (qi1.def.id == trackedId) { return qi2.def.id == trackedId ? 0 : -1; }
			if (qi2.def.id == trackedId) { return 1; }
		}

		if (qi1.def.id == "Main") { return qi2.def.id == "Main" ? 0 : -1; }
		if (qi2.def.id == "Main") { return 1; }
		
		if(qi2.isComplete && !qi1.isComplete) {
			return -1;
		}
		if(qi1.isComplete && !qi2.isComplete) {
			return 1;
		}
		return qi1.def.name.CompareTo(qi2.def.name);
	}
	
	void Awake() {
		GameMgr.registerGameBehaviour(this);
	}

	/// <summary>
	/// Subscribes only at level THREE; onItemAdded is reached through this listener.
	/// </summary>
	public override void onGameInit(InitLevel initLevel) {
		if (initLevel == InitLevel.THREE) {
			GameActorPlayer.instance.inventory.addListener(this);
		}
	}
	
	public void clear() {
		listQuests.Clear();
	}
	/// <summary>
	/// Starts a quest at the named step instead of the first; only that step goes in the active
	/// list, so earlier steps are not recorded. An id already started is ignored.
	/// </summary>
	public void addQuest(string id, string stepName) {
		if(isStarted(id)) {
			return;
		}
		
		QuestInstance qi = new QuestInstance(id);
		qi.addActiveStep(qi.getStepNameAtIndex(qi.def.getStepIndex(stepName)));

		addQuestInstance(qi);
	}

	/// <summary>
	/// Starts at the definition's first step; an id already in the list is ignored, so a quest
	/// never appears twice.
	/// </summary>
	public void addQuest(string id) {
		if(isStarted(id)) {
			return;
		}
		
		QuestInstance qi = new QuestInstance(id);
		qi.addActiveStep(qi.getStepNameAtIndex(0));

		addQuestInstance(qi);
	}
	
	/// <summary>
	/// Announces the quest in the event log, then tracks it only if no valid quest id is tracked
	/// yet.
	/// </summary>
	protected void addQuestInstance(QuestInstance qi) {
		print("Adding quest id: " + qi.def.id);
		GameEventLog.instance.onGameEvent("[Mission Log]\n" + qi.def.name, 3.0f);
		listQuests.Add(qi);
		
		if(!Util.isValid(trackQuestId)) {
			trackQuest(qi.def.id);
		}
	}
	
	public bool isStepActive(string questId, string stepName) {
		if(isStarted(questId)) {
			qiTmp = this.getQuestInstance(questId);
			if(qiTmp.getListActiveQuestSteps().Contains(stepName)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Unlike isStepActive, which accepts any reached step, this matches only the current, last
	/// reached step.
	/// </summary>
	public bool isStepActiveCurrent(string questId, string stepName) {
		if(isStarted(questId)) {
			qiTmp = this.getQuestInstance(questId);
			if(qiTmp.getCurrentStep().stepName == stepName) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Removes the instance entirely, so isStarted turns false and addQuest can start it again;
	/// trackQuestId is left unchanged.
	/// </summary>
	public void abandonQuest(string id) {
		QuestInstance qi = getQuestInstance(id);
		if(qi == null) return;
		
		listQuests.Remove(qi);
	}
	
	/// <summary>
	/// Fails for a quest not started or already complete, leaving the tracked id as it was.
	/// </summary>
	public bool trackQuest(string id) {
		QuestInstance qi = getQuestInstance(id);
		if(qi == null) {
			print("cant track quest: " + id);
			return false;
		}
		if(qi.isComplete) {
			print("cant track completed quest");
			return false;
		}
		
		this.trackQuestId = id;
		return true;
	}
	
	public string getTrackedQuestId() {
		return this.trackQuestId;
	}
	
	/// <summary>
	/// Returns null at each missing link: no valid tracked id, quest not started, already complete,
	/// or no current step; otherwise the step resolves a marker for the player's current scene.
	/// </summary>
	public GameObject getTrackedQuestMarker() {
		if(!Util.isValid(trackQuestId)) return null;
		QuestInstance qiTrackQuest = getQuestInstance(this.trackQuestId);
		if(qiTrackQuest == null) return null;
		if(qiTrackQuest.isComplete) return null;
		QuestStep qStep = qiTrackQuest.getCurrentStep();
		if(qStep == null) return null;
		return qStep.getMarkerObject(GameActorPlayer.instance.currentScene);
	}
	
	/// <summary>
	/// Linear search by definition id; null when the quest was never started or has been abandoned.
	/// </summary>
	public QuestInstance getQuestInstance(string id) {
		foreach (QuestInstance qi in listQuests) {
			if(qi.def.id == id) {
				return qi;
			}
		}
		return null;
	}
	
	public override void onGameTick() {
		if (!CutScene.cutSceneIsRunning) {
			onUpdateQuests();
		}
	}
	
	/// <summary>
	/// Only a quest that actually advanced posts its new goal text.
	/// </summary>
	public void onUpdateQuests() {
		foreach (QuestInstance qi in listQuests) {
			if (qi.onUpdate()) {
				showQuestUpdateMsg(qi);
			}
		}
	}
	
	public void showQuestUpdateMsg(QuestInstance qi) {
		if(qi == null) return;
		GameEventLog.instance.onGameEvent("[Mission Log: " + qi.def.name + "]\n" + qi.getCurrentStep().getGoalText());
	}
	
	public List<QuestInstance> getQuests() {
		return listQuests; 
	}

	public bool isStarted(string questId) {
		if(getQuestInstance(questId) != null) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// True for a started, not yet complete quest on its final step whose conditions are met,
	/// meaning it is ready for setComplete; a completed quest reports false.
	/// </summary>
	public bool isEnded(string questId) {
		scratchQuestInstance = getQuestInstance(questId);
		if(scratchQuestInstance == null) {
			return false;
		}
		if(scratchQuestInstance.isComplete) return false;
		
		if(scratchQuestInstance.isAtEndingStep() && scratchQuestInstance.getCurrentStep().isConditionsMet()) {
			return true;
		}
		return false;
	}	
	
	public bool isComplete(string questId) {
		scratchQuestInstance = getQuestInstance(questId);
		if(scratchQuestInstance == null) {
			return false;
		}
		return scratchQuestInstance.isComplete;
	}
	
	/// <summary>
	/// Calls after the first do nothing, so the completion event and the achievement callback fire
	/// once per quest.
	/// </summary>
	public void setComplete(string questId) {
		scratchQuestInstance = getQuestInstance(questId);
		if(scratchQuestInstance == null) {
			return;
		}
		if(!scratchQuestInstance.isComplete) {
			scratchQuestInstance.isComplete = true;
			GameEventLog.instance.onGameEvent("[Mission Complete]\n" + scratchQuestInstance.def.name);
			GameActorPlayer.instance.achievementMgr.onQuestCompleted(questId);
		}
	}
	
	/// <summary>
	/// Only re-announces the goals of quests whose current step counts this NPC; steps advance
	/// later in onUpdate.
	/// </summary>
	public void onNpcKilled(string npcId) {
		foreach(QuestInstance qi in listQuests) {
			if(qi.getCurrentStep().hasKillCondition(npcId)) {
				GameEventLog.instance.onGameEvent("Mission: " + qi.def.name + "\n" + qi.getCurrentStep().getGoalText());
			}
		}
	}
	
	/// <summary>
	/// Same as for kills, matched by the item definition id.
	/// </summary>
	public void onItemAdded(ItemInstance itemInstance) {
		foreach(QuestInstance qi in listQuests) {
			if(qi.getCurrentStep().hasItemCondition(itemInstance.def.id)) {
				GameEventLog.instance.onGameEvent("Mission: " + qi.def.name + "\n" + qi.getCurrentStep().getGoalText());
			}
		}
	}
	public void onItemRemoved(ItemInstance itemInstance) { }
	public void onEquipped(ItemInstance itemInstance, Inventory.EquipSlot slot) { }
	public void onUnequipped(ItemInstance itemInstance) { }
	public void onEquipmentChanged() { }

	/// <summary>
	/// Keys look like "Quest.0.id" or "Quest.2.isComplete"; step names use getStepDataId, e.g.
	/// "Quest.0.Step.1" for the second reached step of the first quest.
	/// </summary>
	protected string getDataId(int index, string suffix) {
		return "Quest." + index + "." + suffix;
	}
	protected string getStepDataId(int questIndex, int listIndex) {
		return "Quest." + questIndex + ".Step." + listIndex;
	}
	
	/// <summary>
	/// Writes the tracked id and quest count, then each quest by list position: its id,
	/// reached-step count, each step name in order and the completion flag; loadData reads the same
	/// keys.
	/// </summary>
	public void saveData(DataTable dt) {
		dt.setString(PROP_TRACK_QUEST, trackQuestId);
		dt.setInt(PROP_QUEST_COUNT, listQuests.Count);
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "saving " + listQuests.Count + " quests");
		int index = 0;
		foreach(QuestInstance qi in listQuests) {
			dt.setString(getDataId(index, "id"), qi.def.id);
			List<string> listSteps = qi.getListActiveQuestSteps();
			dt.setInt(getDataId(index, "stepCount"), listSteps.Count);
			int stepIndex = 0;
			foreach(string stepName in listSteps) {
				dt.setString(getStepDataId(index, stepIndex), stepName);
				stepIndex++;
			}
			dt.setBool(getDataId(index, "isComplete"), qi.isComplete);
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "saving quest: " + qi.def.id);
			index++;
		}
	}

	/// <summary>
	/// trackQuestId is restored before quests are added so addQuestInstance keeps it, though each
	/// quest still posts its Mission Log event. Steps return through addActiveStep in saved order,
	/// rebuilding the same current step; the list is not emptied here, which clear does.
	/// </summary>
	public void loadData(DataTable dt) {
		trackQuestId = dt.getString(PROP_TRACK_QUEST, "Main");
		int questCount = dt.getInt(PROP_QUEST_COUNT, 0);
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "loading " + questCount + " quests");
		for(int i=0; i<questCount; i++) {
			string id = dt.getString(getDataId(i, "id"));
			int stepCount = dt.getInt(getDataId(i, "stepCount"), 0);
			print("loading quest data id: " + id);
			QuestInstance qi = new QuestInstance(id);
			addQuestInstance(qi);
			for(int j=0; j<stepCount; j++) {
				qi.addActiveStep(dt.getString(getStepDataId(i, j)));
			}
			qi.isComplete = dt.getBool(getDataId(i, "isComplete"), false);
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "loading quest" + id);
		}
	}
}
