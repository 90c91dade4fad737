/*
 * Marks a model whose animation is played on demand instead of from its actor's movement (the
 * player's equip-screen model: GameModel skips its locomotion animation when one is present).
 * playOnce plays one animation from its start, once.
 */
using UnityEngine;

public class ManualAnimator : MonoBehaviour
{
	public void playOnce(string animName) {
		Animation anim = GetComponent<Animation>();
		if (anim == null) {
			return;
		}
		anim[animName].wrapMode = WrapMode.Once;
		anim.Rewind(animName);
		anim.Play(animName);
	}
}
