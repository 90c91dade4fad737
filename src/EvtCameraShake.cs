/*
 * Shakes the main camera for a set time as a cutscene step. onActivate starts a coroutine on the
 * CutScene and calls setComplete right after, so the cutscene does not wait for the shake to end.
 * The coroutine stores the camera's start position, picks a new random offset each interval
 * seconds and eases the camera toward start plus offset until duration has passed.
 */
using System.Collections;
using UnityEngine;

public class EvtCameraShake : CutSceneEvent
{
  protected float duration;
  protected Vector3 shakeMagnitude = Vector3.one;
  protected float shakeInterval = 2.0f;

  protected float speed = 0.35f;
  
  public static EvtCameraShake create( 
    Vector3 shakeMagnitude, float shakeInterval, float speed, 
    float duration )
  {
    EvtCameraShake obj = (EvtCameraShake) ScriptableObject.CreateInstance( typeof(EvtCameraShake) );
    obj.shakeMagnitude = shakeMagnitude;
    obj.shakeInterval = shakeInterval;
    obj.speed = speed;
    obj.duration = duration;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    cs.StartCoroutine( doCameraShake( shakeMagnitude, shakeInterval, speed, duration ) );
    setComplete();
  }
  
  
  IEnumerator doCameraShake(Vector3 vShake, float interval, float speed, float duration)
  {
    Vector3 targetPos = Vector3.zero;
    Vector3 basePos = CameraMgr.instance.camMain.transform.position;

    float timeElapsed = 0;    
    float timeInterval = 0;
    
    bool done = false;
    
    while ( !done )
    {
      timeInterval += Time.deltaTime;
      if ( timeInterval >= interval )
      {
        // Components of insideUnitSphere lie in -1..1, so each offset stays within the matching
        // magnitude along the camera's own right, up and forward axes.
        Vector3 random = Random.insideUnitSphere;
        targetPos = Vector3.zero;
        targetPos
          += CameraMgr.instance.camMain.transform.right
             * ( random.x * shakeMagnitude.x );
        targetPos
          += CameraMgr.instance.camMain.transform.up
             * ( random.y * shakeMagnitude.y );
        targetPos
          += CameraMgr.instance.camMain.transform.forward
             * ( random.z * shakeMagnitude.z );
        timeInterval = 0;
      }
      // Each frame covers deltaTime * speed of the remaining gap: at 60 fps with speed 0.35 that
      // is about 0.6%, a slow drift rather than a jolt.
      CameraMgr.instance.camMain.transform.position = Vector3.Lerp(
        CameraMgr.instance.camMain.transform.position,
        basePos + targetPos,
        Time.deltaTime * speed);
        
      timeElapsed += Time.deltaTime;
      if ( timeElapsed >= duration )
      {
        done = true;
      }
      
      yield return null;
    }
  }


  public override void onSkip( CutScene cs )
  {
  }
}
