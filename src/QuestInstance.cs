/*
 * Tracks one quest's progress as an ordered list of reached step names, whose last entry is the
 * current step. QuestMgr creates instances, seeds a first step, calls onUpdate every tick to
 * auto-advance and later sets isComplete. Journal and goal text are read from the definition's
 * steps by name.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class QuestInstance {
	public QuestDef def;
	public bool isComplete = false;
	protected QuestStep scratchStep;
	
	/// <summary>
	/// Steps in the order they were reached; getListActiveQuestSteps hands out this same list, not
	/// a copy.
	/// </summary>
	protected List<string> listActiveSteps = new List<string>();
	public QuestInstance(string id) {
		def = QuestDefMgr.getQuestDef(id);
	}
	
	public List<string> getListActiveQuestSteps() {
		return listActiveSteps;
	}
	
	public string getSummary() {
		return def.name;
	}
	
	protected int getCurrentStepIndex() {
		return listActiveSteps.Count - 1;
	}
	public QuestStep getCurrentStep() {
		return def.getStep(listActiveSteps[getCurrentStepIndex()]);
	}
	
	/// <summary>
	/// Ignores names already present and skips the existence and order checks of setActiveStep,
	/// which suits seeding and loading.
	/// </summary>
	public void addActiveStep(string name) {
		if(!listActiveSteps.Contains(name)) {
			listActiveSteps.Add(name);
		}
	}
	
	public string getStepNameAtIndex(int index) {
		return def.listSteps[index].stepName;
	}
	
	/// <summary>
	/// Returns true only when the current step is auto-advance, its conditions are met and the
	/// definition names a next step, so the final step never advances here.
	/// </summary>
	public bool onUpdate() {
		if(isComplete) return false;
		
		scratchStep = getCurrentStep();
		if(scratchStep.isAutoAdvance() && scratchStep.isConditionsMet()) {
			if(def.getNextStepName(scratchStep) != null) {
				setActiveStep(def.getNextStepName(scratchStep));
				return true;
			}
		}
		// Note: setIsComplete() called from within script code: setComplete(questId)
		return false;
	}
	
	public bool isAtEndingStep() {
		if(isComplete) return false;
		if(def.getNextStepName(getCurrentStep()) == null) return true;
		return false;
	}

	/// <summary>
	/// A missing step is logged but still reaches the order check; a step earlier in definition
	/// order than the current one, or one already reached, is logged and not added.
	/// </summary>
	public void setActiveStep(string stepName) {
		if (def.getStep(stepName) == null) {
			LogMgr.log(LogMgr.LogLevel.CRITICAL_ERROR, MyGameMgr.LOG_DATA, "*** Error, QuestId: " + def.id + " does not have step name: " + stepName);
		}
		if(!listActiveSteps.Contains(stepName)) {
			bool adding = true;
			
			if(this.getCurrentStep() != null) {
				int currIndex = def.getStepIndex(this.getCurrentStep().stepName);
				int newIndex = def.getStepIndex(stepName);
				// steps should all be in foward order
				if (newIndex < currIndex) {
					adding = false;
					LogMgr.log(LogMgr.LogLevel.CRITICAL_ERROR, MyGameMgr.LOG_DATA, "*** Error, QuestInstance steps for questId: " + def.id + " tried to add previous step: " + stepName);
				}
			}
			
			if (adding) {
				listActiveSteps.Add(stepName);
			}
		}
		else {
			LogMgr.log(LogMgr.LogLevel.CRITICAL_ERROR, MyGameMgr.LOG_DATA, "*** Error, QuestInstance steps for questId: " + def.id + " already contains step name: " + stepName);
		}
	}
	
	/// <summary>
	/// Lists reached steps newest first, numbered by list position: with three reached steps it
	/// writes Part 3, 2, 1, leaving out any step without journal text while the others keep their
	/// numbers.
	/// </summary>
	public string getStepsText() {
		StringBuilder sb = new StringBuilder();
		for(int i=(listActiveSteps.Count-1); i>=0; i--) {
			if(def.getStep(listActiveSteps[i]).hasJournalText()) {
				sb.AppendLine("--Part " + (i+1) + "--");
				sb.AppendLine(def.getStep(listActiveSteps[i]).getJournalText());
				sb.AppendLine();
			}
		}
		return sb.ToString();
	}
	
	public string getCurrentStepGoals() {
		return getCurrentStep().getGoalText();
	}
}
