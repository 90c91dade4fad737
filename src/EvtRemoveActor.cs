/* EvtRemoveActor: cut-scene event that removes the NPCs found by name or tag from the world (GameActorNpc.onRemove) */
using UnityEngine;

public class EvtRemoveActor : CutSceneEvent
{
  protected string actorObjName;
  protected bool nameIsTag;
  
  public static EvtRemoveActor create( string actorObjName, bool nameIsTag )
  {
    EvtRemoveActor obj = (EvtRemoveActor) ScriptableObject.CreateInstance( typeof(EvtRemoveActor) );
    obj.actorObjName = actorObjName;
    obj.nameIsTag = nameIsTag;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    GameObject[] objs = findObjects( actorObjName, nameIsTag );
    
    foreach ( GameObject obj in objs )
    {
      if ( obj == null ) continue;
      GameActorNpc npc = obj.GetComponent<GameActorNpc>();
      if ( npc != null )
      {
        npc.onRemove();
      }
    }
    setComplete();
  }
}
