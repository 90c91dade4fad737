/*
 * Builds a legacy animation clip that eases an object from its pose at activation to a destination
 * object's pose over duration seconds, adds it to the object's Animation component under animName,
 * and can play it. The clip is built only on an activation that finds no clip with that name. The
 * event completes at once and does not wait for playback.
 */
using UnityEngine;

public class EvtCreateAnimation : CutSceneEvent
{
  protected string animName;
  protected float duration;

  protected GameObject objToAnimate;
  protected GameObject objDestination;

  protected bool autoPlay;
  
  public static EvtCreateAnimation create(
    string animName, float duration,
    GameObject objToAnimate, GameObject objDestination, bool autoPlay )
    
  {
    EvtCreateAnimation obj = (EvtCreateAnimation)
      ScriptableObject.CreateInstance(typeof(EvtCreateAnimation));
    obj.animName = animName;
    obj.duration = duration;
                
    obj.objToAnimate = objToAnimate;
    // The Animation component is added at creation, so onActivate can look up and add clips
    // without a null check.
    if ( objToAnimate.GetComponent<Animation>() == null )
    {
      objToAnimate.AddComponent<Animation>();
    }
    
    obj.objDestination = objDestination;
    obj.autoPlay = autoPlay;
  
    return obj;
  }


  protected void createAnimation()
  {
    Transform t = objToAnimate.transform;
    Transform d = objDestination.transform;
    // The destination pose is put into the parent's local space because the curves drive
    // localPosition and localRotation; with no parent, local and world coincide.
    Vector3 endPos = t.parent != null ? t.parent.InverseTransformPoint(d.position) : d.position;
    Quaternion endRot = t.parent != null ? Quaternion.Inverse(t.parent.rotation) * d.rotation : d.rotation;
    
    // Create a clip
    AnimationClip clip = new AnimationClip();
    // The legacy Animation component only plays clips marked legacy.
    clip.legacy = true;
    AnimationCurve curve;

    // Position    
    curve = AnimationCurve.EaseInOut(0, t.localPosition.x, duration, endPos.x);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curve);
    curve = AnimationCurve.EaseInOut(0, t.localPosition.y, duration, endPos.y);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curve);
    curve = AnimationCurve.EaseInOut(0, t.localPosition.z, duration, endPos.z);
    clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curve);

    // Rotation
    curve = AnimationCurve.EaseInOut(0, t.localRotation.x, duration, endRot.x);
    clip.SetCurve(string.Empty, typeof(Transform), "localRotation.x", curve);
    curve = AnimationCurve.EaseInOut(0, t.localRotation.y, duration, endRot.y);
    clip.SetCurve(string.Empty, typeof(Transform), "localRotation.y", curve);
    curve = AnimationCurve.EaseInOut(0, t.localRotation.z, duration, endRot.z);
    clip.SetCurve(string.Empty, typeof(Transform), "localRotation.z", curve);
    curve = AnimationCurve.EaseInOut(0, t.localRotation.w, duration, endRot.w);
    clip.SetCurve(string.Empty, typeof(Transform), "localRotation.w", curve);

    clip.wrapMode = WrapMode.Once;

    objToAnimate.GetComponent<Animation>().AddClip( clip, animName );
  }
  
  
  public override void onActivate( CutScene cs )
  {
    if ( objToAnimate.GetComponent<Animation>().GetClip( animName ) == null )
    {
      createAnimation();
    }
    if ( autoPlay )
    {
      // Rewinding to 0 makes a replay start from the beginning even if the clip ran before.
      objToAnimate.GetComponent<Animation>()[animName].time = 0;
      objToAnimate.GetComponent<Animation>().Play( animName );
    }
    setComplete();
  }
}
