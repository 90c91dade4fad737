/*
 * Makes the player sneak for six seconds at no cost. Activation sets the sneaking flag and the
 * removal time, onFrame keeps the effect alive while time remains, and deactivation clears the
 * flag.
 */
using System;
using UnityEngine;


public class GameEffectStealth : GameEffect {
	
	private bool isActive = false;
		
	public GameEffectStealth() {
		
	}
	
	
	public override bool onActivate() {
		isActive = true;
		timeRemove = Time.time + 6f;
		GameActorPlayer.instance.isSneaking = true;
		return true;
	}
	
	public override bool payCostActivate() {
		return true;
	}
	
	public override bool payCostTick() {
		return true;
	}
	
	protected override void onParticleCreate(GameObject objParticle, String particleTag) {
	}
	
	public override void onDeactivate() {
		isActive = false;
		GameActorPlayer.instance.isSneaking = false;
	}
	
	public override void onTriggerEffectActor(GameActor actor) {
		
		if (!isActive) {
			return;
		}
	}
	
	public override bool onFrame() {
		return this.hasTimeRemaining();
	}
	
	public override void onTriggerEffect(GameObject obj) {
		
	}
}
