/* EvtShowGui: cut-scene event that shows the GUI elements with the given tag(s); with showOnly all others are hidden */
using UnityEngine;
using System.Collections.Generic;

public class EvtShowGui : CutSceneEvent
{
  protected string[] guiTags;
  protected bool showOnly;
  
  
  public static EvtShowGui create( string tag, bool showOnly )
  {
    return create( new string[] { tag }, showOnly );
  }
  
  public static EvtShowGui create( string[] tagsToShow, bool showOnly )
  {
    EvtShowGui obj = (EvtShowGui) ScriptableObject.CreateInstance( typeof(EvtShowGui) );
    obj.guiTags = tagsToShow;
    obj.showOnly = showOnly;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    if ( showOnly )
    {
      SimpleGUI.instance.showOnlyElementsWithTags( new List<string>( guiTags ) );
    }
    else
    {
      foreach ( string tag in guiTags )
      {
        SimpleGUI.instance.showElementsWithTag( tag );
      }
    }
    
    setComplete();
  }
}
