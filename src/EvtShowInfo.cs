/* EvtShowInfo: cut-scene event that shows a message in the InfoPanel (as a tutorial step does), optionally with a
   (flashing) highlight at a relative screen position; it completes when the panel is closed */
using UnityEngine;

public class EvtShowInfo : CutSceneEvent
{
  protected string title;
  protected string msg;
  protected bool showHilight;
  protected Vector2 relPosHilight;
  protected bool flash;
  
  public static EvtShowInfo create( string title, string msg, bool showHilight, Vector2 relPosHilight, bool flash )
  {
    EvtShowInfo obj = (EvtShowInfo) ScriptableObject.CreateInstance( typeof(EvtShowInfo) );
    obj.title = title;
    obj.msg = msg;
    obj.showHilight = showHilight;
    obj.relPosHilight = relPosHilight;
    obj.flash = flash;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    InfoPanel.instance.showInfoMessage( title, msg );
    if ( showHilight )
    {
      InfoPanel.instance.showHilight( relPosHilight, flash );
    }
    else
    {
      InfoPanel.instance.hideHilight();
    }
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    if ( !InfoPanel.instance.isShown() )
    {
      setComplete();
    }
  }
  
  
  public override void onDeactivate( CutScene cs )
  {
    InfoPanel.instance.hideHilight();
  }
  
  
  public override void onSkip( CutScene cs )
  {
    InfoPanel.instance.hideInfoMessage();
    InfoPanel.instance.hideHilight();
  }
}
