/* EvtNpcTrain: dialog event for a trainer NPC: each attribute of the NPC's TrainingConfig list whose player value lies in
   the trainer's range (min up to max) rises by one level (within the level cap), and the event log says so */
using UnityEngine;

public class EvtNpcTrain : CutSceneEvent
{
  protected GameActorNpc npc;
  
  public static EvtNpcTrain create( GameActorNpc npc )
  {
    EvtNpcTrain obj = (EvtNpcTrain) ScriptableObject.CreateInstance( typeof(EvtNpcTrain) );
    obj.npc = npc;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    foreach ( TrainingConfig config in npc.getNpcDef().listTrainingConfig )
    {
      Attribute att = GameActorPlayer.instance.attMgr.getAttribute( config.attId, true );
      if ( att.getBaseValue() >= config.minSkillTrain && att.getBaseValue() < config.maxSkillTrain && att.increment() )
      {
        GameEventLog.instance.onGameEvent( "Trained " + Attribute.attInfo[config.attId].name + " to " + (int) att.getBaseValue(), 3.0f );
      }
    }
    setComplete();
  }
}
