/*
 * Spawns one copy of a prefab at a given pose, or at the pose of a scene object found by name, and
 * completes a few updates later. The isCreated flag lets both onActivate and onSkip call
 * createMyPrefab while spawning at most once.
 */
using UnityEngine;

public class EvtCreatePrefab : CutSceneEvent
{
  protected GameObject objPrefab;
  protected Vector3 pos;
  protected Quaternion rot;
  
  protected bool isCreated;
  protected int frameCount;
  
  protected string tNamePosAndRot;
  
  public static EvtCreatePrefab create(GameObject objPrefab, Vector3 pos, Quaternion rot)
  {
    EvtCreatePrefab obj = (EvtCreatePrefab) ScriptableObject.CreateInstance( typeof(EvtCreatePrefab) );
    obj.objPrefab = objPrefab;
    obj.pos = pos;
    obj.rot = rot;
    return obj;
  }
  
  public static EvtCreatePrefab create(GameObject objPrefab, string tNamePosAndRot)
  {
    EvtCreatePrefab obj = (EvtCreatePrefab) ScriptableObject.CreateInstance( typeof(EvtCreatePrefab) );
    obj.objPrefab = objPrefab;
    obj.tNamePosAndRot = tNamePosAndRot;
    return obj;
  }
  
  
  
  public override void onActivate( CutScene cs )
  {
    frameCount = 0;
    createMyPrefab();
  }

  protected void createMyPrefab()
  {
    if ( !isCreated )
    {
      if ( Util.isValid( tNamePosAndRot ) )
      {
        // The named object's pose, read at spawn time, replaces pos and rot; if it is not found,
        // the stored pos and rot are used.
        GameObject obj = GameObject.Find( tNamePosAndRot );
        if ( obj != null )
        {
          pos = obj.transform.position;
          rot = obj.transform.rotation;
        }
      }
      
      GameObject newObj = Object.Instantiate( objPrefab, pos, rot) as GameObject;
      // Renaming drops the "(Clone)" suffix Unity adds, so the instance carries the prefab's name.
      newObj.name = objPrefab.name;
      isCreated = true;
    }
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    frameCount ++;
    // frameCount is reset on activation, so completion comes on the third onUpdate call after it.
    if ( frameCount > 2 )
    {
      setComplete();
    }
  }

  public override void onSkip( CutScene cs )
  {
    createMyPrefab();
  }

}
