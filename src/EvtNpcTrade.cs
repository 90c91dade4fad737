/* EvtNpcTrade: dialog event that opens the trade screen (GuiInventoryTrade) with the merchant NPC's goods and completes
   when the player is done trading */
using UnityEngine;

public class EvtNpcTrade : CutSceneEvent
{
  public static string TAG_GUI_TRADE = "GuiTrade";
  
  protected GameActorNpc npc;
  
  public static EvtNpcTrade create( GameActorNpc npc )
  {
    EvtNpcTrade obj = (EvtNpcTrade) ScriptableObject.CreateInstance( typeof(EvtNpcTrade) );
    obj.npc = npc;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    GuiInventoryTrade.instance.initTrade( npc );
    SimpleGUI.instance.showOnlyElementsWithTag( TAG_GUI_TRADE );
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    if ( GuiInventoryTrade.instance.isDone )
    {
      setComplete();
    }
  }
  
  
  public override void onDeactivate( CutScene cs )
  {
    SimpleGUI.instance.hideElementsWithTag( TAG_GUI_TRADE );
  }
}
