/*
 * NPC definitions with a level range, a uniqueness flag, armor, a loot id and lists of training,
 * attribute and dialog settings. TrainingConfig pairs an attribute with minimum and maximum
 * training values, and AttConfig pairs an attribute with a value. DialogConfig carries a dialog id
 * and quests to start automatically, gated by the conditions it inherits. The current dialog is
 * chosen by checking the dialog list in the order entries were added.
 */
using System.Collections.Generic;

public class TrainingConfig {
	public Attribute.AttributeId attId;
	public int minSkillTrain;
	public int maxSkillTrain;
	
	public TrainingConfig(Attribute.AttributeId attId, int min, int max) {
		this.attId = attId;
		minSkillTrain = min;
		maxSkillTrain = max;
	}
}

public class AttConfig {
	public Attribute.AttributeId attId;
	public int val;
	
	public AttConfig(Attribute.AttributeId attId, int val) {
		this.attId = attId;
		this.val = val;
	}
}

public class DialogConfig : ConditionalDataDef {
	public string dialogId;
	public List<string> listAutoQuest = new List<string>();	// auto start
	
	public DialogConfig(string dialogId) {
		this.dialogId = dialogId;
	}
}

public class NpcDef : DataDef {
	public string id;
	public string name;
	public int minLevel;
	public int maxLevel;	
	public bool isUnique;
	public List<TrainingConfig> listTrainingConfig = new List<TrainingConfig>();
	public List<DialogConfig> listDialogConfig = new List<DialogConfig>();
	public List<AttConfig> listAttConfig = new List<AttConfig>();	
	public int armor;
	public float autoLevelFactor;
	public string lootId;
	
	public NpcDef(string id, string name) {
		this.id = id;
		this.name= name;
	}
	
	public void addTrainingConfig(TrainingConfig trainingConfig) {
		listTrainingConfig.Add(trainingConfig);
	}
	
	public void addAttConfig(AttConfig attConfig) {
		listAttConfig.Add(attConfig);
	}
	
	public void addDialogConfig(DialogConfig dialogConfig) {
		listDialogConfig.Add(dialogConfig);
	}

	/// <summary>
	/// The first dialog whose conditions are met wins, so more specific dialogs must be added
	/// before general ones. Returns null when none qualifies.
	/// </summary>
	public string getCurrentDialogId() {
		foreach(DialogConfig dialogConfig in listDialogConfig) {
			if(dialogConfig.isConditionsMet()) {
				return dialogConfig.dialogId;
			}
		}
		return null;
	}
}
