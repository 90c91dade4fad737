/* EvtSetActorFacing: cut-scene event that turns a named actor to a Y angle (the player through setWorldRotation, whose
   second argument says whether the camera follows at once) */
using UnityEngine;

public class EvtSetActorFacing : CutSceneEvent
{
  protected string actorObjName;
  protected float angleY;
  protected bool updateCamPosition;
  
  public static EvtSetActorFacing create( string actorObjName, float angleY, bool updateCamPosition )
  {
    EvtSetActorFacing obj = (EvtSetActorFacing) ScriptableObject.CreateInstance( typeof(EvtSetActorFacing) );
    obj.actorObjName = actorObjName;
    obj.angleY = angleY;
    obj.updateCamPosition = updateCamPosition;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    GameObject obj = GameObject.Find( actorObjName );
    if ( obj != null )
    {
      GameActor actor = obj.GetComponent<GameActor>();
      if ( actor.isPlayer() )
      {
        actor.asPlayer().setWorldRotation( Quaternion.Euler( 0, angleY, 0 ), updateCamPosition );
      }
      else
      {
        actor.myTransform.rotation = Quaternion.Euler( 0, angleY, 0 );
      }
    }
    setComplete();
  }
}
