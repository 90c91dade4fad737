/*
 * Turns a parsed action record (an id plus one or two string arguments) into changes to the
 * player's quests, achievements, inventory, reputation, XP and jail state, and into events added
 * to a cut scene. processAction handles most ids but does nothing for ADD_GOLD and ADD_ITEM.
 * postProcessAction applies those two and can append a reward event to the cut scene.
 * calcGoldAmount is shared by both methods and by dialog option text. Ids are compared as strings,
 * both against the constants here and against ConditionDef.ConditionType names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionDef : ConditionalDataDef
{
	/// <summary>
	/// These ids are matched with ==, which compares string contents in C#, so ids read from data
	/// match these values.
	/// </summary>
	public static string ADD_GOLD = "ADD_GOLD";
	public static string PAY_GOLD = "PAY_GOLD";
	public static string ADD_ITEM = "ADD_ITEM";
	public static string REMOVE_ITEM = "REMOVE_ITEM";
	public static string REMOVE_ITEM_ALL = "REMOVE_ITEM_ALL";
	public static string ADD_REPUTATION = "ADD_REPUTATION";
	public static string SET_REPUTATION = "SET_REPUTATION";
	public static string ADD_XP = "ADD_XP";
	public static string RELEASE_JAIL = "RELEASE_JAIL";
	public static string TRAVEL = "TRAVEL";
	public static string CUT_SCENE_EVENTS = "CUT_SCENE_EVENTS";

    /// <summary>
    /// actionId picks the branch. actionData carries the quest id, flag, item id, amount, location
    /// or object name. actionData2 carries a quest step id or an item count.
    /// </summary>
    public string actionId;
    public string actionData;
	public string actionData2; // optional

    public ActionDef(string actionId, string actionData, string actionData2) 
    {
        this.actionId = actionId;
        this.actionData = actionData;
		this.actionData2 = actionData2;
    }

    /// <summary>
    /// Returns false only when PAY_GOLD finds too little gold or CUT_SCENE_EVENTS has no cut scene.
    /// Every other path, including unknown ids, returns true.
    /// </summary>
    public bool processAction( CutScene cs )
    {
        // Starting a quest is idempotent: a quest that has already started is not added again.
        if( actionId == ConditionDef.ConditionType.QUEST_STARTED.ToString() ) {

            string questId = actionData;

            if ( !GameActorPlayer.instance.questMgr.isStarted( questId ) )
            {
                GameActorPlayer.instance.questMgr.addQuest( questId );
            }
        }
        else if ( actionId == ConditionDef.ConditionType.QUEST_STEP_ACTIVE.ToString() ) {
            
            string questId = actionData;
            
            if ( GameActorPlayer.instance.questMgr.isStarted( questId )  )
            {
            	QuestInstance quest = GameActorPlayer.instance.questMgr.getQuestInstance( questId );
                // The step is set and the update message shown only if the step is not already
                // active, so repeating the action shows no second message.
                if( !quest.getListActiveQuestSteps().Contains( actionData2 ) ) {
                    quest.setActiveStep( actionData2 );
                    GameActorPlayer.instance.questMgr.showQuestUpdateMsg( quest );
                }
            }
        }
        else if ( actionId == ConditionDef.ConditionType.QUEST_COMPLETED.ToString() ) {
            
            string questId = actionData;
            
            if ( GameActorPlayer.instance.questMgr.isStarted( questId ) )
            {
                GameActorPlayer.instance.questMgr.setComplete( questId );
            }
        }
        else if ( actionId == ConditionDef.ConditionType.FLAG.ToString() )  {
            GameActorPlayer.instance.achievementMgr.ensureAchievement( actionData );
        }
        else if ( actionId == ADD_GOLD )  {
			// doing this in post process to allow for cutscene ui
        }
		else if( actionId == PAY_GOLD ) {
			// Example: actionData "-5" at level 3 charges 15 gold. Gold is checked before it is
			// deducted, so a failed payment changes nothing.
			int amount = calcGoldAmount();
			if( GameActorPlayer.instance.inventory.hasGold( amount ) ) {
				GameActorPlayer.instance.inventory.modifyGold( -amount );
				GameEventLog.instance.onGameEvent( "You payed " + amount + " gold." );
			} else {
				GameEventLog.instance.onGameEvent("Not enough gold." );
				return false;
			}
		}
		else if( actionId == ADD_ITEM )  {
			// doing this in post process to allow for cutscene ui
		}
		else if( actionId == REMOVE_ITEM ) {
			// remove x items
			int count = 0;
			// An empty or non-numeric count falls back to one. Each pass looks the item up again
			// before consuming it.
			if( !int.TryParse( actionData2, out count ) ) {
				count = 1;
			}
			for( int i = 0; i < count; i++ ) {
				GameActorPlayer.instance.inventory.consumeItemInstance( GameActorPlayer.instance.inventory.findItembyId( actionData ) );
			}
		}
		else if( actionId == REMOVE_ITEM_ALL ) {
			// remove all
			GameActorPlayer.instance.inventory.clearItemId( actionData );
		}
        else if ( actionId == ADD_REPUTATION ) {
			// actionData must be an integer string, because int.Parse throws otherwise.
			GameActorPlayer.instance.modifyReputation( int.Parse( actionData ) );
		}
        else if ( actionId == SET_REPUTATION ) {
			GameActorPlayer.instance.setReputation( int.Parse( actionData ) );
		}
        else if ( actionId == ADD_XP ) {
			// Invariant culture makes "1.5" parse as 1.5 whatever the device locale.
			GameActorPlayer.instance.addXP( float.Parse( actionData, System.Globalization.CultureInfo.InvariantCulture ) );
		}
        else if ( actionId == RELEASE_JAIL ) {
			Jail.instance.onReleaseJail();
		}
        else if ( actionId == TRAVEL ) {
			// Only records the destination id on the dialog cut scene; no travel happens in this
			// method.
			CutSceneDialog csd = (CutSceneDialog)cs;
			if( cs != null )  {
				csd.travelToLocId = actionData;
			}
		}
		else if ( actionId == CUT_SCENE_EVENTS ) {
			if( cs == null ) {
				return false;
			}
			// actionData names a scene GameObject whose CutSceneEventReference supplies the
			// events. A missing object or component appends nothing and still returns true.
			GameObject csObj = GameObject.Find( actionData );
			if( csObj != null ) {
				CutSceneEventReference csr = csObj.GetComponent<CutSceneEventReference>();
				if( csr != null ) {
					List<CutSceneEvent> listEvents = csr.getListEvents();
					// The append index is reset first, then the referenced events are appended in
					// list order.
					cs.resetAppendIndex();
					foreach( CutSceneEvent cse in listEvents ) {
						cs.appendEvent( cse );
					}
				}
			}
		}
		return true;
    }

	/// <summary>
	/// Always returns true. Only ADD_GOLD and ADD_ITEM do anything here.
	/// </summary>
	public bool postProcessAction( CutScene cs )
	{
        if ( actionId == ADD_GOLD )  {
			int amount = calcGoldAmount();
			GameActorPlayer.instance.inventory.modifyGold( amount );
			if( cs != null ) {
				// If resetAppendIndexDialogOptions returns true, the reward is shown as a 3-second
				// cut scene event. Otherwise, and when there is no cut scene, it is written to the
				// event log.
				if( cs.resetAppendIndexDialogOptions() ) {
					cs.appendEvent( EvtReward.create(3.0f, amount ) );
				} else {
					GameEventLog.instance.onGameEvent( "You received " + amount + " gold." );
				}
			} else {
				GameEventLog.instance.onGameEvent( "You received " + amount + " gold." );
			}
		}
        if ( actionId == ADD_ITEM )  {
			// Adds a single instance. The item def is looked up again to build the log text.
			GameActorPlayer.instance.inventory.addItemInstance( ItemDefMgr.getItemDef( actionData ) );
			if( cs != null ) {
				if( cs.resetAppendIndexDialogOptions() ) {
					cs.appendEvent( EvtReward.create(3.0f, actionData, 1 ) );
				} else {
					GameEventLog.instance.onGameEvent( "You received: " + ItemDefMgr.getItemDef( actionData ).name );
				}
			} else {
				GameEventLog.instance.onGameEvent( "You received: " + ItemDefMgr.getItemDef( actionData ).name  );
			}
		}
        return true;
	}

	/// <summary>
	/// Negative amounts are scaled by level: -10 at level 4 gives 40. Positive amounts are used as
	/// they are, so 25 stays 25. Ids other than ADD_GOLD and PAY_GOLD give 0.
	/// </summary>
	public int calcGoldAmount()
	{
		if ( actionId == ADD_GOLD )  {
			int amt = int.Parse( actionData );
			// support negative gold rewards
			if( amt < 0 ) {
				amt *= -1;
				amt *= GameActorPlayer.instance.level;
			} 
			return amt;
		}
		else if ( actionId == PAY_GOLD )  {
			int amt = int.Parse( actionData );
			if( amt < 0 ) {
				amt *= -1;
				amt *= GameActorPlayer.instance.level;
			} 
			return amt;
		}
		return 0;
	}
}
