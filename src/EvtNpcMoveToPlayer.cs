/* EvtNpcMoveToPlayer: cut-scene event that sends a named NPC toward the player (APPROACH state, stopping at range);
   with waitTilComplete it completes once the NPC has arrived and waits (WAIT state) */
using UnityEngine;

public class EvtNpcMoveToPlayer : CutSceneEvent
{
  protected string npcName;
  protected float range;
  protected bool waitTilComplete;
  protected ActorStateMgr stateMgr;
  
  public static EvtNpcMoveToPlayer create( string npcName, float range, bool waitTilComplete )
  {
    EvtNpcMoveToPlayer obj = (EvtNpcMoveToPlayer) ScriptableObject.CreateInstance( typeof(EvtNpcMoveToPlayer) );
    obj.npcName = npcName;
    obj.range = range;
    obj.waitTilComplete = waitTilComplete;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    GameObject obj = GameObject.Find( npcName );
    if ( obj == null )
    {
      setComplete();
      return;
    }
    
    stateMgr = obj.GetComponent<GameActorNpc>().getStateMgr();
    stateMgr.targetOther = GameActorPlayer.instance;
    stateMgr.getStateDataSimple( ActorState.StateId.APPROACH, true ).fData = range;
    stateMgr.readyState( ActorState.StateId.APPROACH );
    stateMgr.processStates();
    
    if ( !waitTilComplete )
    {
      setComplete();
    }
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    if ( stateMgr.getCurrentStateId() != ActorState.StateId.APPROACH )
    {
      setComplete();
    }
  }
}
