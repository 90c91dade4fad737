/* EvtSetActorHealthAndEnergy: cut-scene event that sets the health and/or energy of the actors found by name or tag to a
   percentage (0-100) of their maximum */
using UnityEngine;

/// <summary>
/// Each object that findObjects returns is checked for null and for a GameActor component, and only
/// objects that have one are changed. The health and energy flags act independently, so either,
/// both or neither may apply. The event completes within its single activation, with no waiting.
/// </summary>
public class EvtSetActorHealthAndEnergy : CutSceneEvent
{
  protected string actorObjName;
  protected bool nameIsTag;
  protected bool setHealth;
  protected float percentHealth;
  protected bool setEnergy;
  protected float percentEnergy;
  
  public static EvtSetActorHealthAndEnergy create( string actorObjName, bool nameIsTag, bool setHealth, float percentHealth, bool setEnergy, float percentEnergy )
  {
    EvtSetActorHealthAndEnergy obj = (EvtSetActorHealthAndEnergy) ScriptableObject.CreateInstance( typeof(EvtSetActorHealthAndEnergy) );
    obj.actorObjName = actorObjName;
    obj.nameIsTag = nameIsTag;
    obj.setHealth = setHealth;
    obj.percentHealth = percentHealth;
    obj.setEnergy = setEnergy;
    obj.percentEnergy = percentEnergy;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    GameObject[] objs = findObjects( actorObjName, nameIsTag );
    
    foreach ( GameObject obj in objs )
    {
      if ( obj == null ) continue;
      GameActor actor = obj.GetComponent<GameActor>();
      if ( actor == null ) continue;
      if ( setHealth )
      {
        // The percent is scaled by 0.01 and the product truncated toward zero, so a maximum of 250
        // at 33 percent gives 82.5, which is set as 82.
        actor.setCurrentHealth( (int) (actor.getMaxHealth() * percentHealth * 0.01f) );
      }
      if ( setEnergy )
      {
        actor.setCurrentMana( (int) (actor.getMaxMana() * percentEnergy * 0.01f) );
      }
    }
    setComplete();
  }
}
