/*
 * Hides GUI elements and completes at once: every element when hideAll is set, which ignores
 * guiTags, otherwise those with each tag in guiTags, which must then be non-null.
 */
using UnityEngine;

public class EvtHideGui : CutSceneEvent
{
  protected string[] guiTags;
  protected bool hideAll;
 
  
  public static EvtHideGui create( string[] guiTags, bool hideAll )
  {
    EvtHideGui obj = (EvtHideGui) ScriptableObject.CreateInstance( typeof(EvtHideGui) );
    obj.guiTags = guiTags;
    obj.hideAll = hideAll;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    if ( hideAll )
    {
      SimpleGUI.instance.hideAllElements();
    }
    else
    {
      foreach ( string tag in guiTags )
      {
        SimpleGUI.instance.hideElementsWithTag( tag );
      }
    }
    
    setComplete();
  }
}
