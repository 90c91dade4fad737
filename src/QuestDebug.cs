/*
 * A quest preset for the debug new game (GameConfig.debugQuestData): the quest to add, the steps
 * to make active and whether it is already completed.
 */
using UnityEngine;

[System.Serializable]
public class QuestDebug
{
	public string questId;
	public string[] activeSteps;
	public bool isCompleted;
}
