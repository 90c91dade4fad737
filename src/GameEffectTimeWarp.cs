/*
 * Slows the whole game to 30% speed while active by setting Time.timeScale to 0.3. Deactivation
 * restores normal speed and releases the particles at once. Activation and upkeep are free, and
 * onFrame keeps the effect running while time remains.
 */
using System;
using UnityEngine;


public class GameEffectTimeWarp : GameEffect {
	
	private bool isActive = false;
	
	
	public GameEffectTimeWarp() {
		
	}
	
	
	public override bool onActivate() {
		isActive = true;
		Time.timeScale = .3f;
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
		Time.timeScale = 1f;
		releaseAllParticlesImmediate();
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
