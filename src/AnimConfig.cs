/*
 * One animation of an AnimGroup, read from the actor model definitions: the clip name, the attack
 * timing (ready, release = when the hit lands or the shot leaves, finish = when the next attack may
 * start), playback speed, the animation queued after it (resetAnim), the direction a hit throws
 * its target, the camera shake, the role tag used by the model's tag index and its layer.
 */
using UnityEngine;

public class AnimConfig
{
	public enum Direction
	{
		FORWARD,
		BACK,
		LEFT,
		RIGHT,
		UP,
		DOWN,
	}

	public string name;
	public float readyTime = 0f;
	public float releaseTime = 0.3f;
	public float finishTime = 1f;
	public float speed = 1f;
	public string resetAnim = null;
	public Direction dirHit = Direction.RIGHT;
	public float shakePower = 0f;
	public float shakeDuration = 0f;
	public string tag = string.Empty;
	public int animLayer = 0;

	public AnimConfig(string name) {
		this.name = name;
	}

	// Unknown strings give RIGHT, the parser's default
	public static Direction convertDirFromString(string s) {
		for (Direction dir = Direction.FORWARD; dir <= Direction.DOWN; dir++) {
			if (s == dir.ToString()) {
				return dir;
			}
		}
		return Direction.RIGHT;
	}

	// Apply layer, wrap mode and speed to this animation's state
	public void configure(Animation anim, int layer, WrapMode wrapMode) {
		AnimationState state = anim[name];
		if (state == null) {
			return;
		}
		state.layer = layer;
		state.wrapMode = wrapMode;
		state.speed = speed;
	}
}
