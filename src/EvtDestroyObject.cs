/*
 * Destroys a set of objects given directly and a set found by name, then completes in the same
 * call.
 */
using UnityEngine;

public class EvtDestroyObject : CutSceneEvent
{
  public GameObject[] objectsToDestroy;
  public string[] objectNamesToDestroy;
  
  public static EvtDestroyObject create( GameObject[] objectsToDestroy, string[] objectNamesToDestroy )
  {
    EvtDestroyObject obj = (EvtDestroyObject) ScriptableObject.CreateInstance( typeof(EvtDestroyObject) );
    obj.objectsToDestroy = objectsToDestroy;
    obj.objectNamesToDestroy = objectNamesToDestroy;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    // Both arrays must be non-null; null entries and names GameObject.Find does not match are
    // skipped. Object.Destroy takes effect at the end of the frame.
    for ( int i = 0; i < objectsToDestroy.Length; i ++ )
    {
      if ( objectsToDestroy[i] != null )
      {
        Object.Destroy( objectsToDestroy[i] );
      }
    }
    
    for ( int i = 0; i < objectNamesToDestroy.Length; i ++ )
    {
      GameObject obj = GameObject.Find( objectNamesToDestroy[i] );
      if ( obj != null )
      {
        Object.Destroy( obj );
      }
    }
    
    setComplete();
  }
}
