/*
 * Gives a living caster a flat 100 XP on activation.
 */
using UnityEngine;

public class XpSelf : GameEffect {
	
	public XpSelf() {
		
	}
	
	public override bool onActivate() {
		if (!srcActor.isDead()) {
			srcActor.addXP(100f);
		}
		return false;
	}
}
