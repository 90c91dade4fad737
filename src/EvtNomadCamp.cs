/*
 * Teleports the player to the _tNomadCampBlock object's position unless the NomadCampPass
 * achievement is verified, then completes.
 */
using UnityEngine;

public class EvtNomadCamp : CutSceneEvent
{
  protected string destBlock = "_tNomadCampBlock";
  
  public static EvtNomadCamp create()
  {
    EvtNomadCamp obj = (EvtNomadCamp) ScriptableObject.CreateInstance( typeof(EvtNomadCamp) );
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    // The lookup runs before the check, so the object must exist even when no teleport happens.
    Vector3 pos = GameObject.Find( destBlock ).transform.position;

    if ( !GameActorPlayer.instance.achievementMgr.verifyAchievement( "NomadCampPass" ) )
    {
      GameActorPlayer.instance.myTransform.position = pos;
    }
    
    setComplete();
  }


  public override void onSkip( CutScene cs )
  {
  }
}
