/*
 * Changes the player's reputation by the stored amount once on activation and completes in the
 * same call.
 */
using UnityEngine;

public class EvtModifyReputation : CutSceneEvent
{
  protected int amt;
  
  public static EvtModifyReputation create( int amt )
  {
    EvtModifyReputation obj = (EvtModifyReputation) ScriptableObject.CreateInstance( typeof(EvtModifyReputation) );
    obj.amt = amt;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    
    GameActorPlayer.instance.modifyReputation( amt );
    
    setComplete();
  }
}
