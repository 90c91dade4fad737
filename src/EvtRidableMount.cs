/* EvtRidableMount: cut-scene event that GameEffectRidable queues behind a fade: it mounts the rider on the ridable */
using UnityEngine;

public class EvtRidableMount : CutSceneEvent
{
  protected GameEffectRidable ridable;
  
  public static EvtRidableMount create( GameEffectRidable ridable )
  {
    EvtRidableMount obj = (EvtRidableMount) ScriptableObject.CreateInstance( typeof(EvtRidableMount) );
    obj.ridable = ridable;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    ridable.createRidable();
    setComplete();
  }
}
