/*
 * Empties the player's inventory when the cutscene reaches this event and completes in the same
 * call, so the next event runs without waiting.
 */
using UnityEngine;

public class EvtClearInventory : CutSceneEvent
{
  public static EvtClearInventory create()
  {
    EvtClearInventory obj = (EvtClearInventory) ScriptableObject.CreateInstance( typeof(EvtClearInventory) );
    return obj;
  }
  
  public override void onActivate( CutScene cs )
  {
    GameActorPlayer.instance.inventory.clear();
    setComplete();
  }

  public override void onSkip( CutScene cs )
  {
  }
}
