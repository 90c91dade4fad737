/*
 * Starts an NPC conversation by resolving the NPC, choosing a DialogDef and letting that def
 * append its own events to the cutscene. The NPC comes from a scene object's name or a
 * GameActorNpc passed in; the dialog is an explicit id or the NPC's current dialog id. The event
 * itself completes at once, leaving the appended events to run the conversation.
 */
using UnityEngine;

public class EvtNpcDialog : CutSceneEvent
{
  protected string npcName;
  protected string dialogId;
  protected GameActorNpc actorNpc;
  protected bool autoPositionCamera = true;
  protected bool autoConfigure = true;
  
  public static EvtNpcDialog create( string npcName, string dialogId, bool autoPositionCamera )
  {
    EvtNpcDialog obj = (EvtNpcDialog) ScriptableObject.CreateInstance( typeof(EvtNpcDialog) );

    // Empty strings become null so onActivate only needs null checks.
    if ( npcName == null || npcName == string.Empty )
    {
      obj.npcName = null;
    }
    else
    {
      obj.npcName = npcName;
    }
    if ( dialogId == null || dialogId == string.Empty )
    {
      obj.dialogId = null;  
    }
    else
    {
      obj.dialogId = dialogId;
    }
    obj.autoPositionCamera = autoPositionCamera;
    return obj;
  }
  
  public static EvtNpcDialog create( GameActorNpc actorNpc, string dialogId )
  {
    EvtNpcDialog obj = (EvtNpcDialog) ScriptableObject.CreateInstance( typeof(EvtNpcDialog) );

    obj.npcName = null;  
    
    obj.actorNpc = actorNpc;
    if ( dialogId == null || dialogId == string.Empty )
    {
      obj.dialogId = null;  
    }
    else
    {
      obj.dialogId = dialogId;
    }
    obj.autoPositionCamera = true;
    return obj;
  }
  
  /// <summary>
  /// Set to false before activation to skip configuring the option panel.
  /// </summary>
  public void setAutoConfigure( bool b )
  {
    autoConfigure = b;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    if ( npcName != null )
    {
      GameObject obj = GameObject.Find( npcName );
      if ( obj != null )
      {
        actorNpc = obj.GetComponent<GameActorNpc>();
      }
    }

    // With no NPC resolved, no dialog starts and the cutscene moves on.
    if ( actorNpc == null )
    {
      setComplete();
      return;
    }
    
    DialogDef def = null;
    if ( dialogId == null )
    {
      def = DialogDefMgr.getDialogDef( actorNpc.getNpcDef().getCurrentDialogId() );
    }
    else
    {
      def = DialogDefMgr.getDialogDef( dialogId );
    }

    cs.currentNpc = actorNpc;

    // Configuring comes before createCutSceneEvents, which reads isByeEnabled from the panel.
    if ( autoConfigure )
    {
      GuiDialogOptionPanel.instance.configure( cs, false, false, false );
    }
    
    def.createCutSceneEvents( cs, actorNpc, autoPositionCamera, GuiDialogOptionPanel.instance.isByeEnabled() );
    
    MyGameMgr.getInstance().objImageEffectMgr.SendMessage( "onShowDepthOfField" );
    
    setComplete();
  }
  
  
  public override void onUpdate( CutScene cs )
  {
  }
}
