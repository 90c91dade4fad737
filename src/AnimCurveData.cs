/*
 * Holds one curve for each local position axis and each local scale axis of one transform.
 */
using UnityEngine;

public class AnimCurveData {
	public AnimationCurve posX;
	public AnimationCurve posY;
	public AnimationCurve posZ;
	public AnimationCurve scaleX;
	public AnimationCurve scaleY;
	public AnimationCurve scaleZ;
}
