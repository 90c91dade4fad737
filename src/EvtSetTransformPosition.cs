/* EvtSetTransformPosition: cut-scene event that moves a Transform to another Transform's position */
using UnityEngine;

/// <summary>
/// Copies only the world position of tPos onto tTarget at activation, leaving rotation and scale as
/// they were, and then completes at once. Both Transforms are references set by create.
/// </summary>
public class EvtSetTransformPosition : CutSceneEvent
{
  protected Transform tTarget;
  protected Transform tPos;
  
  public static EvtSetTransformPosition create( Transform tTarget, Transform tPos )
  {
    EvtSetTransformPosition obj = (EvtSetTransformPosition) ScriptableObject.CreateInstance( typeof(EvtSetTransformPosition) );
    obj.tTarget = tTarget;
    obj.tPos = tPos;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    tTarget.position = tPos.position;
    setComplete();
  }
}
