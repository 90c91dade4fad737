/*
 * Holds the cutscene for duration seconds: onActivate stores the end time and onUpdate completes
 * on the first update at or after it, so a duration of 0 completes on the first update.
 */
using UnityEngine;

public class EvtDelay : CutSceneEvent
{
  protected float duration;
  protected float timeFinished;
  
  public static EvtDelay create( float duration )
  {
    EvtDelay obj = (EvtDelay) ScriptableObject.CreateInstance( typeof(EvtDelay) );
    obj.duration = duration;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    timeFinished = Time.time + duration;
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    if ( Time.time >= timeFinished )
    {
      setComplete();
    }
  }
  
  
  public override void onSkip( CutScene cs )
  {
  }
}
