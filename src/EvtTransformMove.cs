/*
 * Cutscene event that hands a named object to TransformMover with a destination, speed and turn,
 * move and idle animation names. It completes immediately without waiting for the move to finish.
 */
using UnityEngine;

/// <summary>
/// moves an object somewhere using the TransformMover
/// </summary>
public class EvtTransformMove : CutSceneEvent {
	protected string objName;
	protected bool faceDirFirst;
	protected float speed;
	protected Transform tDest;
	protected string animTurn;
	protected string animMove;
	protected string animIdle;
	
	public static EvtTransformMove create(string objName, bool faceDirFirst, float speed, Transform tDest, string animTurn, string animMove, string animIdle) {
		EvtTransformMove evt = (EvtTransformMove)ScriptableObject.CreateInstance(typeof(EvtTransformMove));
		evt.objName = objName;
		evt.faceDirFirst = faceDirFirst;
		evt.speed = speed;
		evt.tDest = tDest;
		evt.animTurn = animTurn;
		evt.animMove = animMove;
		evt.animIdle = animIdle;
		return evt;
	}
	
	public override void onActivate (CutScene cs) {
		GameObject obj = GameObject.Find(objName);
		// Only the destination's position at activation is passed, so later movement of tDest is
		// not followed.
		TransformMover.configure(obj, tDest.position, speed, faceDirFirst, animTurn, animMove, animIdle);
		setComplete();
	}
}
