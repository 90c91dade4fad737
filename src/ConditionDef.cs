/*
 * Gates data definitions on conditions tested against the player's live state: inventory,
 * achievements, quests, reputation, attributes and position. ConditionalDataDef keeps an optional
 * list of conditions and combines their results with AND or OR. ConditionDef branches on its type
 * to one check, reading sData, sData2 and nData as that type needs, and inverts the result when
 * testValue is false. ToString builds progress text for a few types only.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;



public class ConditionalDataDef : DataDef
{
	/// <summary>
	/// Stays null until the first addCondition, and null is what the checks below treat as having
	/// no conditions.
	/// </summary>
	protected List<ConditionDef> listConditions;
	
	
	public void addCondition(ConditionDef condDef)
	{
		if (listConditions == null)
		{
			listConditions = new List<ConditionDef>();
		}
		
		listConditions.Add(condDef);
	}
	
	public bool hasConditions()
	{
		if (listConditions == null)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public bool isConditionsMet()
	{
		return isConditionsMet(false);
	}
	
	public bool isConditionsMet(bool useOR)
	{
		if (useOR)
		{
			return isConditionsMetOR();
		}
		else
		{
			return isConditionsMetAND();
		}
	}

	
	/// <summary>
	/// A null list passes; otherwise the first failing condition ends the loop with false.
	/// </summary>
	public bool isConditionsMetAND()
	{
		if (listConditions == null)
		{
			// assume true to make life easy on those who call this function
			return true;
		}
		
		foreach (ConditionDef def in listConditions)
		{
			if (!def.isMet())
			{
				return false;
			}
		}
		
		return true;
	}
	
	
	public bool isConditionsMetOR()
	{
		if (listConditions == null)
		{
			// assume true to make life easy on those who call this function
			return true;
		}
		
		// Keeps evaluating after a match. An empty but non-null list gives false here, whereas a
		// null list gives true.
		bool met = false;
		
		foreach (ConditionDef def in listConditions)
		{
			if (def.isMet())
			{
				met = true;
			}
		}
		
		return met;
	}
	
	public List<ConditionDef> getConditions()
	{
		return listConditions;
	}
	
}


[System.Serializable]
public class ConditionDef : DataDef
{
	public enum ConditionType 
	{ 
		GATHER,
		KILL, 
		DIALOG, 
		FLAG, 
		QUEST_STARTED,
		QUEST_STEP_ACTIVE,
		QUEST_STEP_COMPLETE,
		QUEST_ENDED,
		QUEST_COMPLETED,
		QUEST_STEP_ACTIVE_OR_COMPLETE,
		LOCATION,
		FACTION_VALUE,
		RANDOM,
		CUSTOM,
		MIN_REPUTATION,
		MAX_REPUTATION,
		MIN_ATT_VALUE,
		MAX_ATT_VALUE,
		WORLD_AREA,
		OWN_ITEM,
		LAST 
	}

	public ConditionType type;
	public string sData;
	public string sData2;
	public int nData;
	
	/// <summary>
	/// When false, isMet returns the opposite of the check, so OWN_ITEM then means the item is not
	/// owned.
	/// </summary>
	public bool testValue = true;
	
	protected string sTemp;
	protected QuestInstance qiTemp;
	/// <summary>
	/// Scratch field overwritten by each quest-step check.
	/// </summary>
	protected QuestStep stepTemp;
	
	public ConditionDef (ConditionType type, string sData, string sData2, int nData)
	{
		this.type = type;
		this.sData = sData;
		this.sData2 = sData2;
		this.nData = nData;
	}
	
	public static ConditionType convertConditionType(string s)
	{
		// Compares s with each enum name from GATHER through LAST, case-sensitively, so "KILL"
		// gives KILL while "kill" or any unknown text falls back to GATHER.
		for (ConditionType type = ConditionType.GATHER; type <= ConditionType.LAST; type++)
		{
			if (s == type.ToString())
			{
				return type;
			}
		}
		
		return ConditionType.GATHER;
	}
	
	public void setTestValue(bool b)
	{
		testValue = b;
	}
	
	public override string ToString ()
	{
		StringBuilder sb = new StringBuilder();
		if (type == ConditionType.GATHER)
		{
			sb.Append("Collect " + nData + " " + ItemDefMgr.getItemDef(sData).name);
			// The held count is capped at nData, so holding 7 of 5 needed reads "(5/5)".
			sb.Append(" (" + Mathf.Min(GameActorPlayer.instance.inventory.getTotalQuantity(sData), nData) + "/" + nData + ")");
			return sb.ToString();
		}
		else if (type == ConditionType.KILL)
		{
			sb.Append("Slay " + NpcDefMgr.getNpcDef(sData).name);
			int count = GameActorPlayer.instance.achievementMgr.getAchievementQuantity(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, sData));
			// A negative count from the achievement manager is shown as 0.
			if (count < 0)
			{
				count = 0;
			}
			sb.Append(" (" + Mathf.Min(count, nData) + "/" + nData + ")");
			return sb.ToString();	
		}
		else if (type == ConditionType.DIALOG)
		{
			// Returns the type name, an underscore and sData rather than readable text.
			return type.ToString() + "_" + sData;
		}
		else if (type == ConditionType.LOCATION)
		{
			sb.Append("Find Location: " + LocationDefMgr.getLocationDef(sData).getText());
			
			string val = string.Empty;
			
			if (GameActorPlayer.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, sData)))
			{
				val = " (Complete)";
			}
			
			sb.Append(val);
			
			return sb.ToString();
		}

		
		// The other types produce no text.
		return string.Empty;
	}
	

	
	public bool isMet()
	{
		if (testValue)
		{
			return isMetInternal();
		}
		else
		{
			return !isMetInternal();
		}

	}
	
	
	protected bool isMetInternal()
	{	
		
		if (type == ConditionType.GATHER)
		{
			// Requires at least one matching item first. Only when nData is above 1 is the total
			// quantity compared, so an nData of 0 or 1 means holding one is enough.
			if (GameActorPlayer.instance.inventory.findItembyId(sData) == null)
			return false;
			
			if (nData > 1)
			{
				int hasItems = GameActorPlayer.instance.inventory.getTotalQuantity(sData);
				if (hasItems >= nData)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
			
		}
		else if (type == ConditionType.OWN_ITEM)
		{
			return GameActorPlayer.instance.inventory.findItembyId(sData) != null;
		}
		else if (type == ConditionType.KILL)
		{
			return GameActorPlayer.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, sData), nData);
		}
		
		else if (type == ConditionType.DIALOG)
		{
			return  GameActorPlayer.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.DIALOG, sData));
		}
	
		else if (type == ConditionType.FLAG)
		{
			// FLAG uses sData directly as the achievement id, not through getAchievementUniqueId.
			return GameActorPlayer.instance.achievementMgr.verifyAchievement(sData);
		}
		
		else if (type == ConditionType.QUEST_STARTED)
		{
			return GameActorPlayer.instance.questMgr.isStarted(sData);
		}

		else if (type == ConditionType.QUEST_STEP_ACTIVE)
		{
			if (GameActorPlayer.instance.questMgr.isStarted(sData))
			{
				stepTemp = GameActorPlayer.instance.questMgr.getQuestInstance(sData).getCurrentStep();
				// Met only when the quest has started and its current step is named sData2.
				if (stepTemp != null && stepTemp.stepName == sData2)
				{
					return true;
				}
			}
			
			return false;
		}
		
		else if (type == ConditionType.QUEST_STEP_COMPLETE)
		{
			// Step sData2 must be in the quest's active-steps list but no longer be the current
			// step, meaning the quest has moved past it.
			if (GameActorPlayer.instance.questMgr.isStarted(sData) && GameActorPlayer.instance.questMgr.getQuestInstance(sData).getListActiveQuestSteps().Contains(sData2))
			{
				stepTemp = GameActorPlayer.instance.questMgr.getQuestInstance(sData).getCurrentStep();
				if (stepTemp != null && stepTemp.stepName != sData2)
				{
					return true;
				}
			}
			
			return false;
		}
	
		else if (type == ConditionType.QUEST_ENDED)
		{
			Debug.Log("condition test is quest ended: " + sData);
			return GameActorPlayer.instance.questMgr.isEnded(sData);
		}
		
		else if (type == ConditionType.QUEST_COMPLETED)
		{
			return GameActorPlayer.instance.questMgr.isComplete(sData);
		}
		
		else if (type == ConditionType.QUEST_STEP_ACTIVE_OR_COMPLETE)
		{
			// Membership in the list is enough, whether the step is current or already passed.
			if (GameActorPlayer.instance.questMgr.isStarted(sData) && GameActorPlayer.instance.questMgr.getQuestInstance(sData).getListActiveQuestSteps().Contains(sData2))
			{
				return true;
			}
			
			return false;
		}
		
		else if (type == ConditionType.LOCATION)
		{
			return GameActorPlayer.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, sData));
		}
					
		else if (type == ConditionType.MIN_REPUTATION)
		{
			// The bounds are inclusive, so a reputation equal to nData satisfies both
			// MIN_REPUTATION and MAX_REPUTATION.
			if (GameActorPlayer.instance.getReputation() >= nData)
			{
				return true;
			}
			
			return false;
		}
		
		else if (type == ConditionType.MAX_REPUTATION)
		{
			if (GameActorPlayer.instance.getReputation() <= nData)
			{
				return true;
			}
			
			return false;
		}
		
		else if (type == ConditionType.MIN_ATT_VALUE)
		{
			// sData names the attribute, and its value is truncated to an int before comparing
			// with nData.
			if (GameActorPlayer.instance.attMgr.getAttributeValueInt(Attribute.convertAttributeId(sData)) >= nData)
			{
				return true;
			}
			
			return false;
		}
			
		else if (type == ConditionType.MAX_ATT_VALUE)
		{
			if (GameActorPlayer.instance.attMgr.getAttributeValueInt(Attribute.convertAttributeId(sData)) <= nData)
			{
				return true;
			}
			
			return false;
		}
		
		else if (type == ConditionType.WORLD_AREA)
		{
			// Finds a scene object by name and tests whether the player's position lies inside its
			// collider's axis-aligned bounds; if no object is found, the result is false.
			GameObject area = GameObject.Find(sData);
			if (area != null)
			{
				if (area.GetComponent<Collider>().bounds.Contains(GameActorPlayer.instance.myTransform.position))
				{
					return true;
				}
			}
					
			return false;
		}
		
		
		// Types without a branch, such as FACTION_VALUE, RANDOM and CUSTOM, are never met, and so
		// always pass when testValue is false.
		return false;
	}

}
