/*
 * Orders NPCs to attack the player: the stored string is either one object's name or a tag, and
 * each matching object with a GameActorNpc component gets attackGameActor with the player. Objects
 * without that component, and a name that finds nothing, are skipped; the event completes at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvtNpcAttack : CutSceneEvent
{
  public string gameObjectName;
  public bool nameIsTag;
  
  public static EvtNpcAttack create( string name, bool nameIsTag )
  {
    EvtNpcAttack obj = (EvtNpcAttack) ScriptableObject.CreateInstance( typeof(EvtNpcAttack) );
    obj.gameObjectName = name;
    obj.nameIsTag = nameIsTag;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    List<GameObject> listGameObjectsWithMatchingTags = new List<GameObject>();
    if ( !nameIsTag )
    {
      GameObject obj = GameObject.Find( gameObjectName );
      if ( obj != null )
      {
        listGameObjectsWithMatchingTags.Add( obj );
      }
    }
    else
    {
      // With nameIsTag, the string must be a tag defined in the project, since Unity rejects
      // unknown tags.
      GameObject[] objs = GameObject.FindGameObjectsWithTag( gameObjectName );
      for ( int i = 0; i < objs.Length; i ++ )
      {
        listGameObjectsWithMatchingTags.Add( objs[i] );
      }
    }
    
    foreach ( GameObject taggedObj in listGameObjectsWithMatchingTags )
    {
      GameActorNpc gan = taggedObj.GetComponent<GameActorNpc>();
      if ( gan != null )
      {
        gan.getStateMgr().attackGameActor( GameActorPlayer.instance );
      }
    }
    setComplete();
  }
  
  
  public override void onSkip( CutScene cs )
  {
  }
}
