/*
 * Attaches a named object to the object called nub_grabPos, pulls it into that holder's origin for
 * duration seconds, then releases it with a physics throw. Both objects must exist at activation,
 * and the grabbed one needs an Animation component and at least one Rigidbody in its children.
 */
using UnityEngine;

public class EvtGrabTeammate : CutSceneEvent
{
  protected string objectName;
  protected float timeEnd;
  protected GameObject obj;
  protected GameObject objBite;

  protected float duration = 2.0f;

  public static EvtGrabTeammate create( string objectName, float duration )
  {
    EvtGrabTeammate obj = (EvtGrabTeammate) ScriptableObject.CreateInstance( typeof(EvtGrabTeammate) );
    obj.objectName = objectName;
    obj.duration = duration;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs)
  {
    timeEnd = Time.time + duration;
    obj = GameObject.Find( objectName );
    objBite = GameObject.Find( "nub_grabPos" );
    obj.transform.parent = objBite.transform;
  }

  protected void setKinematic( GameObject obj, bool b )
  {
    // Passing false, as onUpdate does, turns the animation off and lets physics drive every child
    // rigidbody.
    obj.GetComponent<Animation>().enabled = b;
    Rigidbody[] rigids = obj.GetComponentsInChildren<Rigidbody>();
    for ( int i = 0; i < rigids.Length; i ++ )
    {
      rigids[i].isKinematic = b;
    }
  }
  
  public override void onUpdate( CutScene cs )
  {
    if ( Time.time > timeEnd )
    {
      obj.transform.parent = null;
      setKinematic( obj, false );
      // The impulse is the holder's forward plus twice up, times 30: a forward of (0,0,1) gives
      // (0,60,30).
      obj.GetComponentInChildren<Rigidbody>().AddForce( ( objBite.transform.forward + 2.0f * Vector3.up ) * 30.0f, ForceMode.Impulse );
      obj.GetComponentInChildren<Rigidbody>().AddTorque( Vector3.up * 50.0f, ForceMode.Impulse );
      
      setComplete();
    }
    else {
      // Each frame covers deltaTime * 5 of the remaining offset, about 8% at 60 fps.
      obj.transform.localPosition = Vector3.Lerp( obj.transform.localPosition, Vector3.zero, Time.deltaTime * 5.0f ); 
      obj.transform.localRotation = Quaternion.Slerp( obj.transform.localRotation, Quaternion.identity, Time.deltaTime * 5.0f );    
    }
  }

  public override void onSkip( CutScene cs )
  {
  }
}
