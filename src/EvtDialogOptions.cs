/*
 * Shows the dialog option panel for a DialogDef and holds the cutscene until the panel reports
 * done, plus a short delay. Only elements with the dialog options tag stay visible meanwhile;
 * deactivation and skip both hide them again.
 */
using UnityEngine;

public class EvtDialogOptions : CutSceneEvent
{
  protected DialogDef def;
  
  protected bool isOptionGuiDone;
  protected float timeDone;
  
  public static EvtDialogOptions create( DialogDef def )
  {
    EvtDialogOptions obj = (EvtDialogOptions) ScriptableObject.CreateInstance( typeof(EvtDialogOptions) );
    obj.def = def;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    GuiDialogOptionPanel.instance.setCurrentDialogDef( def );
    SimpleGUI.instance.showOnlyElementsWithTag( MyGameMgr.TAG_GUI_DIALOG_OPTIONS );
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    if ( GuiDialogOptionPanel.instance.isDone )
    {
      if ( !isOptionGuiDone )
      {
        isOptionGuiDone = true;
        timeDone = Time.time;
      }
      else
      {
        // The delay counts from the first update that saw isDone: done seen at 4.0 s completes on
        // the first update after 4.5 s.
        if ( (Time.time - timeDone) > 0.5f )
        {
          setComplete();
        }
      }
    }
  }
  
  
  
  public override void onDeactivate( CutScene cs )
  {
    SimpleGUI.instance.hideElementsWithTag( MyGameMgr.TAG_GUI_DIALOG_OPTIONS );
  }

  public override void onContinue( CutScene cs )
  {
  }
  
  public override void onSkip( CutScene cs )
  {
    SimpleGUI.instance.hideElementsWithTag( MyGameMgr.TAG_GUI_DIALOG_OPTIONS );
  }
}
