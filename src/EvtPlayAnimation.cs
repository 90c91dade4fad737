/* EvtPlayAnimation: cut-scene event that plays a named animation on a GameObject (or, with useActorModelIfFound, on the
   model of the actor it carries) at a layer, speed and wrap mode; with waitTilFinished it completes when the animation ends */
using UnityEngine;

/// <summary>
/// Either overload of create stores a GameObject, or a name that onActivate resolves with
/// GameObject.Find. onActivate then either hands the clip to the actor's GameModel (configure, then
/// queue) or drives the object's Animation component directly. Both paths return an AnimationState
/// whose speed is set afterwards. onActivate also keeps the Animation in anim, which onUpdate polls
/// to decide when the event is complete.
/// </summary>
public class EvtPlayAnimation : CutSceneEvent
{
  protected string animName;
  protected string actorNameToAnimate;
  protected GameObject objToAnimate;
  protected bool waitTilFinished;
  protected int animLayer;
  protected float animSpeed;
  protected WrapMode wrapMode;
  protected bool useActorModelIfFound;
  
  /// <summary>
  /// Set in onActivate and read by onUpdate; it stays unset when no target was found.
  /// </summary>
  protected Animation anim;
  
  public static EvtPlayAnimation create( string animName, GameObject objToAnimate, bool waitTilFinished, int animLayer, float animSpeed, WrapMode wrapMode, bool useActorModelIfFound )
  {
    EvtPlayAnimation obj = (EvtPlayAnimation) ScriptableObject.CreateInstance( typeof(EvtPlayAnimation) );
    obj.animName = animName;
    obj.objToAnimate = objToAnimate;
    obj.waitTilFinished = waitTilFinished;
    obj.animLayer = animLayer;
    obj.animSpeed = animSpeed;
    obj.wrapMode = wrapMode;
    obj.useActorModelIfFound = useActorModelIfFound;
    return obj;
  }
  
  public static EvtPlayAnimation create( string animName, string actorNameToAnimate, bool waitTilFinished, int animLayer, float animSpeed, WrapMode wrapMode, bool useActorModelIfFound )
  {
    // The cast picks the GameObject overload, since a bare null would match both create methods.
    EvtPlayAnimation obj = create( animName, (GameObject) null, waitTilFinished, animLayer, animSpeed, wrapMode, useActorModelIfFound );
    obj.actorNameToAnimate = actorNameToAnimate;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    if ( objToAnimate == null )
    {
      // Runs only when no object was given, so the named object must exist when the event
      // activates.
      objToAnimate = GameObject.Find( actorNameToAnimate );
    }
    if ( objToAnimate == null )
    {
      // With no target the event completes at once and nothing plays.
      setComplete();
      return;
    }
    
    AnimationState state;
    GameActor actor = objToAnimate.GetComponent<GameActor>();
    if ( useActorModelIfFound && actor != null )
    {
      GameModel model = actor.getModel();
      anim = model.getModelAnimation();
      model.configureAnim( animName, animLayer, wrapMode );
      state = model.queueAnimation( animName );
    }
    else
    {
      anim = objToAnimate.GetComponent<Animation>();
      state = anim[animName];
      state.layer = animLayer;
      state.wrapMode = wrapMode;
      // Rewinds the state so a clip that played before starts from the beginning.
      state.time = 0;
      anim.Play( animName );
    }
    state.speed = animSpeed;
    
    if ( !waitTilFinished )
    {
      setComplete();
    }
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    if ( !anim.IsPlaying( animName ) )
    {
      setComplete();
    }
  }
}
