/*
 * Dismounts the player if riding and completes at once; when not riding it only completes.
 */
using UnityEngine;

public class EvtDismount : CutSceneEvent
{
  public static EvtDismount create()
  {
    EvtDismount obj = (EvtDismount) ScriptableObject.CreateInstance( typeof(EvtDismount) );
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    if ( GameActorPlayer.instance.isRiding )
    {
      GameActorPlayer.instance.dismount();
    }
    setComplete();
  }
}
