/* EvtNpcState: cut-scene event that puts the NPCs found by name or tag into an AI state, with optional state data,
   processing the change at once if asked */
using UnityEngine;

public class EvtNpcState : CutSceneEvent
{
  protected string npcName;
  protected bool nameIsTag;
  protected bool processImmediately;
  protected ActorState.StateId stateId;
  protected ActorStateDataSimple stateData;
  
  public static EvtNpcState create( string npcName, bool nameIsTag, bool processImmediately, ActorState.StateId stateId, ActorStateDataSimple stateData )
  {
    EvtNpcState obj = (EvtNpcState) ScriptableObject.CreateInstance( typeof(EvtNpcState) );
    obj.npcName = npcName;
    obj.nameIsTag = nameIsTag;
    obj.processImmediately = processImmediately;
    obj.stateId = stateId;
    obj.stateData = stateData;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    GameObject[] objs = findObjects( npcName, nameIsTag );
    
    foreach ( GameObject obj in objs )
    {
      if ( obj == null ) continue;
      GameActorNpc npc = obj.GetComponent<GameActorNpc>();
      if ( npc == null ) continue;
      ActorStateMgr stateMgr = npc.getStateMgr();
      if ( stateData != null )
      {
        stateMgr.setStateData( stateId, stateData );
      }
      stateMgr.readyState( stateId );
      if ( processImmediately )
      {
        stateMgr.processStates();
      }
    }
    setComplete();
  }
}
