/*
 * Builds a legacy animation clip whose keys run an object from its pose at activation through a
 * list of destination poses at given times, and can play it. create sets up the event, addDestKey
 * appends keys, and onActivate builds the clip once for animName, reading the destination
 * transforms at that moment. With waitTilComplete, onUpdate holds the cutscene until the clip's
 * length has passed; otherwise the event completes at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a destination transform with the clip time, in seconds, at which the object should reach
/// that transform's pose.
/// </summary>
public class MultiAnimInfo
{
  public Transform t;
  public float time;
  
  public MultiAnimInfo( Transform t, float time )
  {
    this.t = t;
    this.time = time;
  }
}



public class EvtCreateMultiAnimation : CutSceneEvent
{
  protected string animName;

  protected GameObject objToAnimate;
  protected List<MultiAnimInfo> listAnimInfo;

  protected bool autoPlay;

  protected bool waitTilComplete;
  protected float timeFinished;
  
  public static EvtCreateMultiAnimation create(
    string animName, GameObject objToAnimate, bool autoPlay, bool waitTilComplete )
  {
    EvtCreateMultiAnimation obj = (EvtCreateMultiAnimation)
      ScriptableObject.CreateInstance(typeof(EvtCreateMultiAnimation));
    obj.animName = animName;
                
    obj.objToAnimate = objToAnimate;
    if ( objToAnimate.GetComponent<Animation>() == null )
    {
      objToAnimate.AddComponent<Animation>();
    }
    
    obj.autoPlay = autoPlay;
    obj.waitTilComplete = waitTilComplete;
    obj.listAnimInfo = new List<MultiAnimInfo>();
  
    return obj;
  }
  
  /// <summary>
  /// Keys must be added before the first activation; once a clip exists under animName, later keys
  /// are not used. Times should be above 0, since time 0 holds the starting pose.
  /// </summary>
  public void addDestKey( GameObject objDest, float time )
  {
    listAnimInfo.Add( new MultiAnimInfo( objDest.transform, time ) );
  }


  protected void createAnimation()
  {
    // Create a clip
    AnimationClip clip = new AnimationClip();
    clip.legacy = true;

    createCurveKeys( clip, "localPosition.x" );
    createCurveKeys( clip, "localPosition.y" );
    createCurveKeys( clip, "localPosition.z" );
    createCurveKeys( clip, "localRotation.x" );
    createCurveKeys( clip, "localRotation.y" );
    createCurveKeys( clip, "localRotation.z" );
    createCurveKeys( clip, "localRotation.w" );
    
    objToAnimate.GetComponent<Animation>().AddClip( clip, animName );
  }
  
  
  private Vector3 toLocalPos( Vector3 worldPos )
  {
    // Converts into the parent's space because the curves drive localPosition and localRotation;
    // with no parent, world and local match.
    Transform p = objToAnimate.transform.parent;
    return p == null ? worldPos : p.InverseTransformPoint( worldPos );
  }

  private Quaternion toLocalRot( Quaternion worldRot )
  {
    Transform p = objToAnimate.transform.parent;
    return p == null ? worldRot : Quaternion.Inverse( p.rotation ) * worldRot;
  }

  protected void createCurveKeys( AnimationClip clip, string prop )
  {
    // The curve gets a key at 0 from the current local value, then one per destination; e.g. keys
    // at 1.5 and 3.0 give a 3-second clip. A property name outside the seven handled gets an empty
    // curve.
    AnimationCurve curve = new AnimationCurve();

    Transform t = objToAnimate.transform;
    if ( prop == "localPosition.x" )
    {
      curve.AddKey(0, t.localPosition.x );
      foreach ( MultiAnimInfo animInfo in listAnimInfo )
      {
        curve.AddKey(animInfo.time, toLocalPos( animInfo.t.position ).x );
      }
    }
    else if ( prop == "localPosition.y" )
    {
      curve.AddKey(0, t.localPosition.y );
      foreach ( MultiAnimInfo animInfo in listAnimInfo )
      {
        curve.AddKey(animInfo.time, toLocalPos( animInfo.t.position ).y );
      }
    }
    else if ( prop == "localPosition.z" )
    {
      curve.AddKey(0, t.localPosition.z );
      foreach ( MultiAnimInfo animInfo in listAnimInfo )
      {
        curve.AddKey(animInfo.time, toLocalPos( animInfo.t.position ).z );
      }
    }
    else if ( prop == "localRotation.x" )
    {
      curve.AddKey(0, t.localRotation.x );
      foreach ( MultiAnimInfo animInfo in listAnimInfo )
      {
        curve.AddKey(animInfo.time, toLocalRot( animInfo.t.rotation ).x );
      }
    }
    else if ( prop == "localRotation.y" )
    {
      curve.AddKey(0, t.localRotation.y );
      foreach ( MultiAnimInfo animInfo in listAnimInfo )
      {
        curve.AddKey(animInfo.time, toLocalRot( animInfo.t.rotation ).y );
      }
    }
    else if ( prop == "localRotation.z" )
    {
      curve.AddKey(0, t.localRotation.z );
      foreach ( MultiAnimInfo animInfo in listAnimInfo )
      {
        curve.AddKey(animInfo.time, toLocalRot( animInfo.t.rotation ).z );
      }
    }
    else if ( prop == "localRotation.w" )
    {
      curve.AddKey(0, t.localRotation.w );
      foreach ( MultiAnimInfo animInfo in listAnimInfo )
      {
        curve.AddKey(animInfo.time, toLocalRot( animInfo.t.rotation ).w );
      }
    }
    
    clip.SetCurve(string.Empty, typeof(Transform), prop, curve);
  }
  
  public override void onActivate( CutScene cs )
  {
    if ( objToAnimate.GetComponent<Animation>().GetClip( animName ) == null )
    {
      createAnimation();
    }
    if ( autoPlay )
    {
      objToAnimate.GetComponent<Animation>()[animName].time = 0;
      objToAnimate.GetComponent<Animation>().Play( animName );
    }

    // When waiting, the end is now plus clip length: activation at 10 s with a 3 s clip completes
    // on the first update after 13 s. Without autoPlay, timeFinished keeps its earlier value (0 on
    // a fresh instance), so onUpdate completes almost at once.
    if ( waitTilComplete )
    {
      if ( autoPlay )
      {
        timeFinished = Time.time
                       + objToAnimate.GetComponent<Animation>()[animName].length;
      }
    }
    else
    {
      setComplete();
    }
  }


  /// <summary>
  /// Completes only when waitTilComplete is set, since otherwise onActivate already did.
  /// </summary>
  public override void onUpdate( CutScene cs )
  {
    if ( waitTilComplete && Time.time > timeFinished )
    {
      setComplete();
    }
  }
}
