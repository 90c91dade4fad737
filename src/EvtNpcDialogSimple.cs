/* EvtNpcDialogSimple: cut-scene event in which a named NPC says one line: its voice clip and emotes play (onVoiceDialog)
   and the text shows in the cut sequence; it ends after the forced duration, or the clip's length (6 s without one) plus a
   second, or when the player continues */
using UnityEngine;

public class EvtNpcDialogSimple : CutSceneEvent
{
  protected string txt;
  protected string npcName;
  protected string voiceClipName;
  protected float forceDuration;
  protected string emoteGroup;
  
  protected GameActor actor;
  protected float timeStarted;
  protected float timeFinished;
  
  public static EvtNpcDialogSimple create( string txt, string npcName, string voiceClipName, float forceDuration, string emoteGroup )
  {
    EvtNpcDialogSimple obj = (EvtNpcDialogSimple) ScriptableObject.CreateInstance( typeof(EvtNpcDialogSimple) );
    obj.txt = txt;
    obj.npcName = npcName;
    obj.voiceClipName = voiceClipName;
    obj.forceDuration = forceDuration;
    obj.emoteGroup = emoteGroup;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    GameObject obj = GameObject.Find( npcName );
    if ( obj != null )
    {
      actor = obj.GetComponent<GameActor>();
    }
    
    float duration = 0.0f;
    if ( actor != null )
    {
      duration = actor.onVoiceDialog( voiceClipName, emoteGroup );
    }
    if ( duration == 0.0f )
    {
      duration = 6.0f;
    }
    if ( forceDuration > 0.0f )
    {
      duration = forceDuration;
    }
    else
    {
      duration += 1.0f;
    }
    timeStarted = Time.time;
    timeFinished = Time.time + duration;
    
    SimpleGUI.instance.showElementsWithTag( CutScene.TAG_GUI_CUT_SEQUENCE );
    GuiCutSequence.instance.showText( npcName, txt );
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    if ( Time.time > timeFinished )
    {
      setComplete();
    }
  }
  
  
  public override void onDeactivate( CutScene cs )
  {
    GuiCutSequence.instance.hideText();
    SimpleGUI.instance.hideElementsWithTag( CutScene.TAG_GUI_CUT_SEQUENCE );
    if ( actor != null )
    {
      actor.stopVoiceDialog();
    }
  }
  
  
  public override void onContinue( CutScene cs )
  {
    // ignore continue presses if not quite time yet
    if ( Time.time - timeStarted < 0.5f )
    {
      return;
    }
    setComplete();
  }
}
