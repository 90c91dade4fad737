/*
 * Keeps achievement counters in a dictionary keyed by string id, saves and loads them through a
 * DataTable, and reports progress to Unity's Social API when isSocialActive is set. Kill ids come
 * from getAchievementUniqueId: KILL with "Boar" gives "KILL_Boar", and getSlayerPercent reads that
 * count. onNpcKilled, onReputationChanged and onQuestCompleted map game events to platform
 * achievement ids. The first successful report at 100 posts a game-event message and records a
 * "SOCIAL_" entry. Later reports for that id stay silent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A counter plus a string. The manager passes the id as sData when it creates an entry.
/// </summary>
public class Achievement{
	public int nData;
	public string sData = string.Empty;
	
	public Achievement(string sData){
		this.sData = sData;
	}
	public void increment(){
		nData++;
	}
	public void increment(int amt){
		nData += amt;
	}
}

public class AchievementMgr : GameBehaviour {
	public enum AchType{
		KILL,
		DIALOG,
		LOCATION,
		GATHER
	}
	
	/// <summary>
	/// saveData stores the entry count under this key, and loadData reads it to know how many
	/// indexed entries follow.
	/// </summary>
	public static string PROP_ACHIEVEMENT_COUNT = "AchieveCount";
	
	protected static string ACH_DEMON_LORD = "KILL_DemonLord";
	protected static string ACH_YETI = "KILL_Yeti";
	protected static string ACH_GOBLIN = "KILL_GoblinGrunt";
	protected static string ACH_BOAR = "KILL_Boar";
	protected static string ACH_CARNOSAUR = "KILL_Carnosaur";
	protected static string ACH_TROLL = "KILL_Troll";
	protected static string ACH_ORC = "KILL_OrcGuard";
	
	protected static string ACH_CARROWEN = "Carrowen3";
	protected static string ACH_PELLEMON = "Pellemon3";
	
	protected static string ACH_RESPECTED = "Respected";
	protected static string ACH_HONORABLE = "Honorable";
	protected static string ACH_NOBLE = "Noble";
	protected static string ACH_LEGENDARY = "Legendary";
	
	public static bool isSocialActive = false;
	
	
	
	
	protected Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
	
	/// <summary>
	/// Most lookups below overwrite this working field, so its value is only the result of the
	/// latest call.
	/// </summary>
	protected Achievement scratchAch;
	
	public static string getAchievementUniqueId(AchType type, string baseId){
		return type.ToString() + "_" + baseId;
	}
	
	public void clear(){
		achievements.Clear();
	}
	
	
	
	
	
	/// <summary>
	/// Creates an entry with count 0 only when the id is missing, so a repeated call never resets a
	/// count.
	/// </summary>
	public void ensureAchievement(string id){
		scratchAch = getAchievement(id);
		if(scratchAch == null){
			scratchAch = createAchievement(id);
		}
	}
	public void incrementAchievement(string id){
		incrementAchievement(id, 1);
	}
	/// <summary>
	/// There is no floor, so a negative amount can push the count below zero.
	/// </summary>
	public void incrementAchievement(string id, int amount){
		ensureAchievement(id);
		Achievement ach = getAchievement(id);
		ach.nData += amount;
	}
	public bool verifyAchievement(string id){
		return verifyAchievement(id, 0);
	}
	/// <summary>
	/// With quantity 0 this tests only that the entry exists, because counts start at 0.
	/// </summary>
	public bool verifyAchievement(string id, int quantity){
		scratchAch = getAchievement(id);
		if(scratchAch == null){
			return false;
		}
		if(scratchAch.nData >= quantity){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns -1 for a missing id, which callers can tell apart from an existing entry with count
	/// 0.
	/// </summary>
	public int getAchievementQuantity(string id){
		scratchAch = getAchievement(id);
		if(scratchAch == null){
			return -1;
		}
		return scratchAch.nData;
	}
	
	protected Achievement getAchievement(string id){
		scratchAch = null;
		if(achievements.TryGetValue(id, out scratchAch)){
			return scratchAch;
		}
		return null;
	}
	protected Achievement createAchievement(string id){
		Achievement ach = new Achievement(id);
		achievements.Add(id, ach);
		return ach;
	}
	
	
	
	/// <summary>
	/// For example, index 2 with suffix "nData" gives "Achieve.2.nData".
	/// </summary>
	protected string getBaseDataId(int index, string suffix){
		return "Achieve." + index +"."+ suffix;
	}
	
	/// <summary>
	/// Indexes run from 0 to count-1 in the dictionary's enumeration order. loadData needs only
	/// that range, not any particular order.
	/// </summary>
	public void saveData(DataTable dt){
		dt.setInt(PROP_ACHIEVEMENT_COUNT, achievements.Count);
		int i = 0;
		foreach(KeyValuePair<string, Achievement> pair in achievements){
			dt.setString(getBaseDataId(i, "id"), pair.Key);
			dt.setString(getBaseDataId(i, "sData"), pair.Value.sData);
			dt.setInt(getBaseDataId(i, "nData"), pair.Value.nData);
			i++;
		}
	}
	/// <summary>
	/// Entries are added to the current dictionary, so call clear first; an id that is already
	/// present makes Dictionary.Add throw. Each loaded entry is built from its saved sData, not
	/// from its id.
	/// </summary>
	public void loadData(DataTable dt){
		int count = dt.getInt(PROP_ACHIEVEMENT_COUNT, 0);
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "loading "+count+" achievements");
		for(int i = 0; i < count; i++){
			string id = dt.getString(getBaseDataId(i, "id"));
			string sData = dt.getString(getBaseDataId(i, "sData"));
			int nData = dt.getInt(getBaseDataId(i, "nData"), 0);
			Achievement ach = new Achievement(sData);
			ach.nData = nData;
			achievements.Add(id, ach);
			print ("loading achievement data id: " + id);
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "loading ach" + id);
		}
	}
	
	/// <summary>
	/// Returns before reading any counts when social is inactive. Common enemies report a share of
	/// a kill target, while the other listed kills report 100 at once.
	/// </summary>
	public void onNpcKilled(string npcId){
		if(!isSocialActive){
			return;
		}
		if(npcId == "Boar"){
			reportAchievement(ACH_BOAR, getSlayerPercent(npcId, 5));
		}
		else if(npcId == "GoblinGrunt"){
			reportAchievement(ACH_GOBLIN, getSlayerPercent(npcId, 10));
		}
		else if(npcId == "OrcGuard"){
			reportAchievement(ACH_ORC, getSlayerPercent(npcId, 10));
		}
		else if(npcId == "Troll"){
			reportAchievement(ACH_TROLL, getSlayerPercent(npcId, 5));
		}
		else if(npcId == "DemonLord"){
			reportAchievement(ACH_DEMON_LORD, 100);
		}
		else if(npcId == "Yeti"){
			reportAchievement(ACH_YETI, 100);
		}
		else if(npcId == "Carnosaur"){
			reportAchievement(ACH_CARNOSAUR, 100);
		}
	}
	/// <summary>
	/// Examples: 3 of 5 gives 60, and any count at or above the target gives 100. The cast
	/// truncates, so 2 of 3 gives 66.
	/// </summary>
	protected int getSlayerPercent(string npcId, int totalRequired){
		int nKilled = getAchievementQuantity(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, npcId));
		if(nKilled >= totalRequired){
			return 100;
		}
		return (int)(((float)nKilled / (float)totalRequired) * 100f);
	}
	/// <summary>
	/// Only the highest tier reached is reported on each call; 850, for example, reports Noble
	/// only. Below 400 nothing is sent.
	/// </summary>
	public void onReputationChanged(int reputation){
		if(!isSocialActive){
			return;
		}
		if(reputation >= 1000){
			reportAchievement(ACH_LEGENDARY, 100);
		}
		else if(reputation >= 800){
			reportAchievement(ACH_NOBLE, 100);
		}
		else if(reputation >= 600){
			reportAchievement(ACH_HONORABLE, 100);
		}
		else if(reputation >= 400){
			reportAchievement(ACH_RESPECTED, 100);
		}
	}
	/// <summary>
	/// The two chains are separate if statements, so each quest id is checked against both houses.
	/// The three stages of a house report 33, 67 and then 100.
	/// </summary>
	public void onQuestCompleted(string questId){
		if(!isSocialActive){
			return;
		}
		if(questId == "Carrowen1"){
			reportAchievement(ACH_CARROWEN, 33);
		}
		else if(questId == "Carrowen2"){
			reportAchievement(ACH_CARROWEN, 67);
		}
		else if(questId == "Carrowen3"){
			reportAchievement(ACH_CARROWEN, 100);
		}
		if(questId == "Pellemon1"){
			reportAchievement(ACH_PELLEMON, 33);
		}
		else if(questId == "Pellemon2"){
			reportAchievement(ACH_PELLEMON, 67);
		}
		else if(questId == "Pellemon3"){
			reportAchievement(ACH_PELLEMON, 100);
		}
	}
	
	
	/// <summary>
	/// Ids not listed here return an empty string.
	/// </summary>
	protected string getSocialAchievementDesc(string id){
		if(id == ACH_DEMON_LORD){
			return "Demon Slayer";
		}
		if(id == ACH_YETI){
			return "Yeti Brutalizer";
		}
		if(id == ACH_GOBLIN){
			return "Goblin Master";
		}
		if(id == ACH_BOAR){
			return "Boar Hunter";
		}
		if(id == ACH_CARNOSAUR){
			return "Carnosaur King";
		}
		if(id == ACH_TROLL){
			return "Troll Slayer";
		}
		if(id == ACH_ORC){
			return "Orc Master";
		}
		if(id == ACH_CARROWEN){
			return "Knight of House Carrowen";
		}
		if(id == ACH_PELLEMON){
			return "Knight of House Pellemon";
		}
		if(id == ACH_RESPECTED){
			return "Respected Reputation";
		}
		if(id == ACH_HONORABLE){
			return "Honorable Reputation";
		}
		if(id == ACH_NOBLE){
			return "Noble Reputation";
		}
		if(id == ACH_LEGENDARY){
			return "Legendary Reputation";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// The callback runs when the platform answers, not during this call, and progress is captured
	/// by the lambda. The "SOCIAL_" entry is checked before it is ensured, so the message appears
	/// only the first time. saveData writes every entry, so that mark lasts across saves.
	/// </summary>
	protected void reportAchievement(string id, int progress){
		Social.ReportProgress(id, progress, result => {
			if (result) {
			    Debug.Log("Successfully reported achievement progress");
				if(progress >= 100){
					if(!verifyAchievement("SOCIAL_"+id)){
						GameEventLog.instance.onGameEvent("NEW ACHIEVEMENT\n"+getSocialAchievementDesc(id));
					}
					ensureAchievement("SOCIAL_"+id);
				}
			}
			else{
			    Debug.Log("Failed to report achievement");
			}
		});
	}
}
