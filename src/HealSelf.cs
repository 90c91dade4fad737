/*
 * Heals a living caster by a share of maximum health set by effectLevel: 50%, 75% or full for
 * levels 1 to 3, so level 2 heals 150 of 200; other levels heal nothing.
 */
using UnityEngine;

public class HealSelf : GameEffect {
	
	public HealSelf() {
		
	}
	
	public override bool onActivate() {
		if (!srcActor.isDead()) {
			
			if (effectLevel == 1) {
				srcActor.applyHealthChange((int)(.5f*srcActor.getMaxHealth()), null);
			}
			else if (effectLevel == 2) {
				srcActor.applyHealthChange((int)(.75f*srcActor.getMaxHealth()), null);
			}
			else if (effectLevel == 3) {
				srcActor.applyHealthChange(srcActor.getMaxHealth(), null);
			}
		}
		return false;
	}
}
