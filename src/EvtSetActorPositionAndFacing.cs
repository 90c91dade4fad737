/* EvtSetActorPositionAndFacing: cut-scene event that puts a named actor at a Transform's position and facing (the player
   through setWorldPositionAndRotation); optionally an NPC's seek position follows, and the nearby NPCs are updated */
using UnityEngine;

/// <summary>
/// Looks up one object by exact name with GameObject.Find and copies tPos's world position and
/// rotation onto it. The player goes through setWorldPositionAndRotation, while any other actor has
/// its transform set directly. If no object has that name, nothing moves, but the nearby-NPC update
/// and completion still run.
/// </summary>
public class EvtSetActorPositionAndFacing : CutSceneEvent
{
  protected string actorObjName;
  protected Transform tPos;
  protected bool updateSeekPosition;
  protected bool updateNearbyNpcs;
  
  /// <summary>
  /// This short form leaves both the seek position and the nearby NPCs untouched.
  /// </summary>
  public static EvtSetActorPositionAndFacing create( string actorObjName, Transform tPos )
  {
    return create( actorObjName, tPos, false, false );
  }
  
  public static EvtSetActorPositionAndFacing create( string actorObjName, Transform tPos, bool updateSeekPosition, bool updateNearbyNpcs )
  {
    EvtSetActorPositionAndFacing obj = (EvtSetActorPositionAndFacing) ScriptableObject.CreateInstance( typeof(EvtSetActorPositionAndFacing) );
    obj.actorObjName = actorObjName;
    obj.tPos = tPos;
    obj.updateSeekPosition = updateSeekPosition;
    obj.updateNearbyNpcs = updateNearbyNpcs;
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
        actor.asPlayer().setWorldPositionAndRotation( tPos.position, tPos.rotation );
      }
      else
      {
        actor.myTransform.position = tPos.position;
        actor.myTransform.rotation = tPos.rotation;
        // Copies the new position into the controller's seekPos, so the NPC's seek target matches
        // the spot where it now stands.
        if ( updateSeekPosition )
        {
          actor.getStateMgr().getActorController().seekPos = tPos.position;
        }
      }
    }
    
    if ( updateNearbyNpcs )
    {
      MyGameMgr.getInstance().updateNearbyNpcs( false );
    }
    
    setComplete();
  }
}
