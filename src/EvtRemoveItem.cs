/* EvtRemoveItem: cut-scene event that takes a quantity of an item (by id) from the player's inventory, optionally saying so */
using UnityEngine;

public class EvtRemoveItem : CutSceneEvent
{
  protected string itemId;
  protected int quantity;
  protected bool showMessage;
  
  public static EvtRemoveItem create( string itemId, int quantity, bool showMessage )
  {
    EvtRemoveItem evt = (EvtRemoveItem) ScriptableObject.CreateInstance( typeof(EvtRemoveItem) );
    evt.itemId = itemId;
    evt.quantity = quantity;
    evt.showMessage = showMessage;
    return evt;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    Inventory inventory = GameActorPlayer.instance.inventory;
    for ( int i = 0; i < quantity; i++ )
    {
      inventory.consumeItemInstance( inventory.findItembyId( itemId ) );
    }
    
    if ( showMessage )
    {
      GameEventLog.instance.onGameEvent( "Removed Item:\n" + ItemDefMgr.getItemDef( itemId ).name, 3.0f );
    }
    setComplete();
  }
}
