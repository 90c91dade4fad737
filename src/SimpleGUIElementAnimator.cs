/*
 * Moves a Transform toward target position, scale and rotation. Each set*Info call turns on one
 * channel, and update advances the shared clock and returns false once animTime has elapsed.
 * SimpleGUIElementAnimator only holds target positions or colours together with their durations
 * and a start delay.
 */
using UnityEngine;

public class TransformAnimator
{	
	/// <summary>
	/// OP_NONE has the same underlying value as None, so the two compare equal.
	/// </summary>
	public enum TransformOp {
		None, // nothing happens
		OP_NONE = None, // older name of None
		Set, // set to target position
		Animate, // continuous animation to target position
		PingPong, // animate back and forth between position A and B
		PingPongRepeat,
		Pulse, // repeat many PingPong animations
		Restore
	}
	
	// variables
	public float animTime;	
	public Transform myTransform;
	public TransformOp op;
	public float startDelay;
	protected float t;
	protected float currentTime;
	
	public Vector3 basePos;
	public Vector3 baseScale;
	public Quaternion baseRot;
	public Vector3 targetPos;
	public Vector3 targetScale;
	public Quaternion targetRot;
	
	protected bool animPos;
	protected bool animScale;
	protected bool animRot;
	protected Vector3 currentTargetPos;
	protected Vector3 currentTargetScale;
	protected Quaternion currentTargetRot;

	public TransformAnimator(Transform myTransform, TransformOp op, float startDelay, float animTime) {
		this.myTransform = myTransform;
		this.op = op;
		this.startDelay = startDelay;
		this.animTime = animTime;
	}
	
	public void setPosInfo(Vector3 basePos, Vector3 targetPos) {
		animPos = true;
		this.basePos = basePos;
		this.targetPos = targetPos;
		currentTargetPos = targetPos;
	}
	
	public void setScaleInfo(Vector3 baseScale, Vector3 targetScale) {
		animScale = true;
		this.baseScale = baseScale;
		this.targetScale = targetScale;
		currentTargetScale = targetScale;
	}
	
	public void setRotInfo(Quaternion baseRot, Quaternion targetRot) {
		animRot = true;
		this.baseRot = baseRot;
		this.targetRot = targetRot;
		currentTargetRot = targetRot;
	}
	
	// returns false when done
	public bool update(float deltaTime) {
			bool done = false;
			currentTime += deltaTime;
			t = currentTime/animTime;
			if (t >= 1f) {
				t = 1f;
				done = true;
			}
			
			if (animScale) {
				myTransform.localScale = Vector3.Lerp(myTransform.localScale, currentTargetScale, t);
			}
			if (animPos) {
				myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, currentTargetPos, t);
			}
			if (animRot) {
				myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, currentTargetRot, t);
			}
			
			return !done;
	}
}

public class SimpleGUIElementAnimator
{
	public Vector2[] positions;
	public Color[] colors;
	public float[] animTimes;
	public float startDelay;

	/// <summary>
	/// A single target is wrapped in one-element arrays, and colors stays null.
	/// </summary>
	public SimpleGUIElementAnimator(float startDelay, Vector2 targetRelPos, float animTime) {
		this.startDelay = startDelay;
		positions = new Vector2[1];
		positions[0] = targetRelPos;
		animTimes = new float[1];
		animTimes[0] = animTime;
	}

	/// <summary>
	/// The arrays are stored as passed, not copied, so later changes by the caller are seen here.
	/// </summary>
	public SimpleGUIElementAnimator(float startDelay, Vector2[] targetRelPos, float[] animTimes) {
		this.startDelay = startDelay;
		positions = targetRelPos;
		this.animTimes = animTimes;
	}

	/// <summary>
	/// positions stays null with this constructor.
	/// </summary>
	public SimpleGUIElementAnimator(float startDelay, Color[] targetColors, float[] animTimes) {
		this.startDelay = startDelay;
		colors = targetColors;
		this.animTimes = animTimes;
	}
}
