/*
 * Fades the screen from clear white to opaque white over duration seconds through the game's
 * GuiFader and reacts to its status callbacks. At STATUS_FADE1 it stops any camera animation and,
 * if camPosName names an object, moves the main camera to that object's pose. It completes there,
 * or at STATUS_FADE_DONE when waitForFullDuration is set.
 */
using UnityEngine;

public class EvtFade : CutSceneEvent
{
  protected float duration;
  protected bool waitForFullDuration;
  protected float timeFinished;
  
  protected string camPosName;
  
  public static EvtFade create( float duration, bool waitForFullDuration, string camPosName )
  {
    EvtFade obj = (EvtFade) ScriptableObject.CreateInstance( typeof(EvtFade) );
    obj.duration = duration;
    obj.waitForFullDuration = waitForFullDuration;
    obj.camPosName = camPosName;
    return obj;
  }
  
  protected void fadeStatus(int status)
  {
    if ( status == GuiFader.STATUS_FADE1 )
    {
      // Stopping the animation keeps a playing clip from overriding the camera pose set just
      // below.
      if ( CameraMgr.instance.camMain.GetComponent<Animation>() != null )
      {
        CameraMgr.instance.camMain.GetComponent<Animation>().Stop();
      }
      if ( Util.isValid( camPosName ) )
      {
        GameObject obj = GameObject.Find( camPosName );
        if ( obj != null ) {
          CameraMgr.instance.camMain.transform.position = obj.transform.position;
          CameraMgr.instance.camMain.transform.rotation = obj.transform.rotation;
        }
        else
        {
          // A missing object only logs; the camera stays put and completion still follows.
          Debug.Log( "EvtFade could not find camera position" );
        }
      }
      
      if ( !waitForFullDuration )
      {
        setComplete();
      }
    }
    else if ( status == GuiFader.STATUS_FADE_DONE )
    {
      if ( waitForFullDuration )
      {
        setComplete();
      }
    }
  }
  
  public override void onActivate( CutScene cs )
  {
    timeFinished = Time.time + duration;
    MyGameMgr.getInstance().getGuiFader().startFade(
      new Color( 1.0f, 1.0f, 1.0f, 0.0f ),
      new Color( 1.0f, 1.0f, 1.0f, 1.0f ),
      duration,
      true,
      new FadeStatusHandler( fadeStatus )
    );
  }
  
  
  public override void onUpdate( CutScene cs )
  {
  }
  
  
  public override void onSkip( CutScene cs )
  {
  }
}
