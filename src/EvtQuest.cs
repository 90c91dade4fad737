/* EvtQuest: cut-scene event that starts a quest (at the named step, or its first) or, once started, advances it to the
   named step and posts the quest update */
using UnityEngine;

public class EvtQuest : CutSceneEvent
{
  protected string questId;
  protected string stepName;
  
  public static EvtQuest create( string questId, string stepName )
  {
    EvtQuest obj = (EvtQuest) ScriptableObject.CreateInstance( typeof(EvtQuest) );
    obj.questId = questId;
    obj.stepName = stepName;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    QuestMgr questMgr = GameActorPlayer.instance.questMgr;
    if ( !questMgr.isStarted( questId ) )
    {
      if ( Util.isValid( stepName ) )
      {
        questMgr.addQuest( questId, stepName );
      }
      else
      {
        questMgr.addQuest( questId );
      }
    }
    else if ( Util.isValid( stepName ) && !questMgr.isStepActive( questId, stepName ) )
    {
      QuestInstance quest = questMgr.getQuestInstance( questId );
      quest.setActiveStep( stepName );
      questMgr.showQuestUpdateMsg( quest );
    }
    setComplete();
  }
}
