/*
 * Places the named object's hierarchy at a fixed position and rotation and completes at once; a
 * missing object is skipped.
 */
using UnityEngine;

public class EvtMoveObject : CutSceneEvent {
	protected string objName;
	protected Vector3 pos;
	protected Quaternion rot;
	
	public static EvtMoveObject create( string objName, Vector3 pos, Quaternion rot )
	{
	  EvtMoveObject obj = (EvtMoveObject) ScriptableObject.CreateInstance( typeof(EvtMoveObject) );
    obj.objName = objName;
    obj.pos = pos;
    obj.rot = rot;
    return obj;
  }
	
	public override void onActivate( CutScene cs )
	{
		GameObject obj = GameObject.Find( objName );
		if ( obj != null )
    {
      // The root is moved, so naming a child relocates the whole hierarchy it belongs to.
      obj.transform.root.position = pos;
      obj.transform.root.rotation = rot;
    }
		setComplete();
	}
}
