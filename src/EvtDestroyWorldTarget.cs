/*
 * Forces each given world target to be destroyed with the chosen damage type, then completes at
 * once.
 */
using UnityEngine;

public class EvtDestroyWorldTarget : CutSceneEvent
{
  protected WorldTarget[] targetsToDestroy;
  protected ItemDef.DamageType damageType;
  
  public static EvtDestroyWorldTarget create( WorldTarget[] targetsToDestroy, ItemDef.DamageType damageType ) {
    EvtDestroyWorldTarget obj = (EvtDestroyWorldTarget) ScriptableObject.CreateInstance( typeof(EvtDestroyWorldTarget) );
    obj.targetsToDestroy = targetsToDestroy;
    obj.damageType = damageType;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    for ( int i = 0; i < targetsToDestroy.Length; i ++ )
      targetsToDestroy[i].forceDestroy( targetsToDestroy[i].transform.position, damageType );
    setComplete();
  }
}
