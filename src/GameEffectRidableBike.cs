/*
 * Physics ridable variant whose only change is that isMech returns false.
 */
using UnityEngine;

public class GameEffectRidableBike : GameEffectRidablePhysics {

	public override bool isMech() {
		return false;
	}
}
