/*
 * Refills a living caster's mana by level: half its max at level 1, three quarters at level 2,
 * full at level 3, nothing at other levels.
 */
using UnityEngine;

public class EnergySelf :GameEffect {

	public override bool onActivate() {
		if (!srcActor.isDead()) {
			if (effectLevel == 1) {
				srcActor.applyManaChange((int)(0.5f*srcActor.getMaxMana()), null);
			} else if (effectLevel == 2) {
				// The product is truncated, so a max mana of 75 gives 56.
				srcActor.applyManaChange((int)(0.75f*srcActor.getMaxMana()), null);
			} else if (effectLevel == 3) {
				srcActor.applyManaChange(srcActor.getMaxMana(), null);
			}
		}
		// Returning false keeps the effect out of the manager's active list, so it acts once.
		return false;
	}
}
