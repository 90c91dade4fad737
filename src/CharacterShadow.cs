/*
 * The projected character-shadow caster of the advanced shadow mode, fed by ShadowMgr: the main
 * target (the player), the NPCs near enough for a full shadow, those far enough for a simple one,
 * and world targets; its camera's pre-cull and post-render callbacks come through
 * CharacterShadowHelper. Renders nothing here, so the main target (setTarget) is not kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterShadow : MonoBehaviour
{
	public List<GameActor> listTargets = new List<GameActor>();
	public List<GameActor> listTargetsFar = new List<GameActor>();
	public List<GameActor> listTargetsWorld = new List<GameActor>();

	public void setTarget(GameActor target) {
	}

	public void addTarget(GameActor a) {
		listTargets.Add(a);
	}

	public void addTargetFar(GameActor a) {
		listTargetsFar.Add(a);
	}

	public void OnPreCull() {
	}

	public void OnPostRender() {
	}
}
