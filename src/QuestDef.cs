/*
 * Quest definitions: a QuestDef holds localized completion text, start, progress and end text
 * lists, and an ordered list of QuestStep objects. Each step is conditional data whose conditions
 * drive its goal text, kill and item checks and auto advance. A step may also carry per-language
 * journal text and scene markers. Progression goes through getNextStepName, which follows a step's
 * explicit next name or else list order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class QuestStepMarker {
	public string sceneName;
	public string objName;
	
	public QuestStepMarker(string sceneName, string objName) {
		this.sceneName = sceneName;
		this.objName = objName;
	}	
}

public class QuestStep : ConditionalDataDef {
	public string stepName;
	protected string goalText;
	public Dictionary<string,string> dictJournalText = new Dictionary<string,string>();	
	public string nextStepName;			// can override default which is defined as the next in the list
	protected List<QuestStepMarker> listMarkers = new List<QuestStepMarker>();
	protected bool enableAutoAdvance = true;
	
	public QuestStep(string stepName) {
		this.stepName = stepName;
	}	
	
	public void addQuestStepMarker(QuestStepMarker marker) {	
		listMarkers.Add(marker);		
	}

	// Retrieve the gameobject to be used as a marker at this step
	public GameObject getMarkerObject(string currentScene) {		
		foreach(QuestStepMarker marker in listMarkers) {			
			// A marker with a null scene matches any scene. The first matching marker whose object
			// GameObject.Find locates wins, and inactive objects are not found.
			if(marker.sceneName == currentScene || marker.sceneName == null) {				
				GameObject boundaryObj = GameObject.Find(marker.objName);	
				if(boundaryObj != null) {	
					return boundaryObj;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// The flag defaults to true, but a step without conditions never auto advances.
	/// </summary>
	public bool isAutoAdvance() {
		if(hasConditions()) {
			return enableAutoAdvance;
		}
		return false;
	}
	
	/// <summary>
	/// Matches the npc id exactly against the sData of KILL conditions.
	/// </summary>
	public bool hasKillCondition(string npcId) {
		if(!hasConditions()) {
			return false;
		}
		foreach(ConditionDef condition in listConditions) {
			if(condition.type == ConditionDef.ConditionType.KILL && condition.sData == npcId) {
				return true;
			}
		}		
		return false;
	}
	
	/// <summary>
	/// Matches the item id exactly against the sData of OWN_ITEM conditions.
	/// </summary>
	public bool hasItemCondition(string itemId) {
		if(!hasConditions()) {
			return false;
		}
		foreach(ConditionDef condition in listConditions) {
			if(condition.type == ConditionDef.ConditionType.OWN_ITEM && condition.sData == itemId) {
				return true;
			}
		}		
		return false;
	}
	
	public void setAutoAdvance(bool b) {
		enableAutoAdvance = b; 	
	}
	
	public void setGoalText(string s) {
		goalText = s;
	}
	
	/// <summary>
	/// Without explicit text, builds one line per condition from its ToString on every call, and
	/// returns an empty string when there are no conditions.
	/// </summary>
	public string getGoalText() {
		if(goalText == null) {
			StringBuilder sb = new StringBuilder();	
			if(hasConditions()) {
				foreach(ConditionDef cond in listConditions) {
					sb.AppendLine(cond.ToString());
				}
			}		
			return sb.ToString();
		}	
		return goalText;
	}
	
	/// <summary>
	/// True when the current language or English has text, following the fallback below.
	/// </summary>
	public bool hasJournalText() {
		if(getJournalText() != null) {
			return true;
		}
		return false;
	}
	
	public void setJournalText(string txt) {
		setJournalText(LanguageConfig.ENGLISH, txt);
	}
	
	/// <summary>
	/// Adding a second text for the same language throws.
	/// </summary>
	public void setJournalText(string language, string txt) {
		dictJournalText.Add(language, txt);
	}

	public string getJournalText() {
		return getJournalText(LanguageConfig.currentLanguage);
	}
	
	// by default use english if the specified language cannot be found
	public string getJournalText(string lang) {
		if(dictJournalText.ContainsKey(lang)) {
			return dictJournalText[lang];
		}
		if(dictJournalText.ContainsKey(LanguageConfig.ENGLISH)) {		
			return dictJournalText[LanguageConfig.ENGLISH];
		}
		return null;
	}	
}

[System.Serializable]
public class QuestDef : DataDef {
	public string id;
	public string name;
	public Dictionary<string,string> dictTextCompleted = new Dictionary<string, string>();
	public List<QuestStep> listSteps = new List<QuestStep>();
	public List<string> listStartText = new List<string>();
	public List<string> listProgressText = new List<string>();
	public List<string> listEndText = new List<string>();
	
	public QuestDef(string id, string name) {
		this.id = id;
		this.name = name;
	}
	
	public void setTextCompleted(string txt) {
		setTextCompleted(LanguageConfig.ENGLISH, txt);
	}
	
	public void setTextCompleted(string language, string txt) {
		dictTextCompleted.Add(language,txt);
	}
	
	public string getTextCompleted() {
		return getTextCompleted(LanguageConfig.currentLanguage);
	}

	/// <summary>
	/// Throws when the language is missing, with no English fallback unlike journal text.
	/// </summary>
	public string getTextCompleted(string lang) {
		return dictTextCompleted[lang];
	}	
		
	public void addStep(QuestStep step) {
		listSteps.Add(step);
	}
	
	/// <summary>
	/// A linear search by name; if names repeat, the first step wins.
	/// </summary>
	public QuestStep getStep(string name) {
		foreach(QuestStep step in listSteps) {
			if(step.stepName == name) {
				return step;	
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the zero-based position, or -1 when no step has that name.
	/// </summary>
	public int getStepIndex(string name) {
		int count = 0;
		foreach(QuestStep step in listSteps) {
			if(step.stepName == name) {
				return count;	
			}
			count++;
		}
		return -1;
	}

	/// <summary>
	/// An explicit nextStepName wins even on the last step. Otherwise, with steps A, B, C, current
	/// B gives C and current C gives null. A step missing from this quest's list logs a critical
	/// error.
	/// </summary>
	public string getNextStepName(QuestStep currentStep) {
		if(currentStep.nextStepName != null) {
			return currentStep.nextStepName;	
		}
		if(listSteps.IndexOf(currentStep) == listSteps.Count-1) {
			return null;
		}
		int i = listSteps.IndexOf(currentStep);
		if(i < 0) {
			LogMgr.log(LogMgr.LogLevel.CRITICAL_ERROR, MyGameMgr.LOG_DATA,"****Step does not exist in list!");
		}		
		return listSteps[i+1].stepName;
	}
}
