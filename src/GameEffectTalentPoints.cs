/*
 * Adds effectLevel to the player's unspent talent points when activated.
 */
using UnityEngine;

public class GameEffectTalentPoints : GameEffect {
	
	public GameEffectTalentPoints() {
		
	}
	
	public override bool onActivate() {
		GameActorPlayer.instance.talentMgr.talentPointsToSpend += effectLevel;
		return false;
	}
}
