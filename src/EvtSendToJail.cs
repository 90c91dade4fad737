/* EvtSendToJail: final event of an arrest (CutSceneArrest): the scene's Jail locks its cell on the player, whom the next
   event puts inside (_LocJail) */
using UnityEngine;

public class EvtSendToJail : CutSceneEvent
{
  public static EvtSendToJail create()
  {
    EvtSendToJail obj = (EvtSendToJail) ScriptableObject.CreateInstance( typeof(EvtSendToJail) );
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    Jail.instance.onSendToJail();
    setComplete();
  }
}
