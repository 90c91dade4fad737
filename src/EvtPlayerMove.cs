/* EvtPlayerMove: cut-scene event that turns the player's auto-move (straight ahead) on or off and sets the move speed scale */
using UnityEngine;

public class EvtPlayerMove : CutSceneEvent
{
  protected bool autoMoveState;
  protected float moveSpeedScale;
  
  public static EvtPlayerMove create( bool autoMoveState, float moveSpeedScale )
  {
    EvtPlayerMove obj = (EvtPlayerMove) ScriptableObject.CreateInstance( typeof(EvtPlayerMove) );
    obj.autoMoveState = autoMoveState;
    obj.moveSpeedScale = moveSpeedScale;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    if ( autoMoveState )
    {
      GameActorPlayer.instance.processAutoMove( Vector2.up );
    }
    else
    {
      GameActorPlayer.instance.clearAutoMove();
    }
    GameActorPlayer.instance.setMoveSpeedScaleImmediate( moveSpeedScale );
    setComplete();
  }
}
