/*
 * Lets a rooted caster lift and steer physics bodies. While active, the spray trigger passes
 * objects to onTriggerEffect, which tracks eligible rigidbodies and turns off their gravity.
 * onFrame pulls each tracked body toward the camera's line of sight and lets the stick move it
 * nearer or farther. Deactivation restores the caster's speed and the bodies' gravity and returns
 * the spray to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Telekinesis : GameEffect {

	private bool isActive = false;
	private GameEffectSprayTrigger spray;
	private List<GameActor> listTargetActors = new List<GameActor>();
	private List<GameObject> listBodies = new List<GameObject>();
		
	public Telekinesis() {
		
	}
	
	
	public override bool onActivate() {
		isActive = true;
			
		// The caster cannot move for the whole effect; onDeactivate sets the scale back to 1.
		srcActor.setMoveSpeedScaleImmediate(0f);
		return true;
	}
	
	public override bool payCostActivate() {
		return srcActor.payManaCost(srcActor.getManaCost(4f));
	}
	
	public override bool payCostTick() {
		return srcActor.payManaCost(srcActor.getManaCost(2f));
	}
	
	protected override void onParticleCreate(GameObject objParticle, String particleTag) {
		
		spray = objParticle.GetComponent<GameEffectSprayTrigger>();
		
		if (spray != null) {
			spray.configure(srcActor, this);
			spray.onActivate();
		}
	}
	
	public override void onDeactivate() {
		isActive = false;
		
		srcActor.setMoveSpeedScale(1f);
		
		foreach (GameActor targetActor in listTargetActors) {
			
			// Ragdolled targets are knocked down for 5, pushed back with force 500, and leave
			// ragdoll after 2.
			if (targetActor.isRagdoll()) {
				targetActor.onKnockdown(5f);
				targetActor.applyRigidbodyForce(AnimConfig.Direction.BACK, 500f);
				targetActor.setRagdoll(false, 2f);
			}
		}
		
		foreach (GameObject body in listBodies) {
			body.GetComponent<Rigidbody>().useGravity = true;
		}
		
		ObjectPoolMgr.instance.returnObject(spray.gameObject, 2f, 1f);
	}
	
	public override void onTriggerEffectActor(GameActor actor) {
		
		if (!isActive) {
			return;
		}
	}
	
	
	
	public override bool onFrame() {
		
		foreach (GameObject body in listBodies) {

			// The goal keeps the body's current distance from the camera but moves it onto the
			// camera's forward ray, jittered within a unit sphere so held objects wobble.
			float dist = Vector3.Distance(body.transform.position, CameraMgr.instance.camMain.transform.position);

			Vector3 vPos = CameraMgr.instance.camMain.transform.position+CameraMgr.instance.camMain.transform.forward*dist;
			vPos += UnityEngine.Random.insideUnitSphere;
			Vector3 vDir = vPos-body.transform.position;

			// Pushing the stick forward beyond 0.1 drives bodies away from the camera; pulling it
			// back brings them closer.
			if (GameActorPlayer.instance.getVirtualStick().vDir.y > .1f) {
				vDir += CameraMgr.instance.camMain.transform.forward;
			}
			else if (GameActorPlayer.instance.getVirtualStick().vDir.y < -.1f) {
				vDir -= CameraMgr.instance.camMain.transform.forward;
			}

			// Bodies within one unit of the goal are left alone; farther ones blend their velocity
			// toward the offset by 5×deltaTime, about 8% per frame at 60 fps.
			if (vDir.magnitude > 1f) {
				body.GetComponent<Rigidbody>().velocity = Vector3.Lerp(body.GetComponent<Rigidbody>().velocity, vDir, 5f*Time.deltaTime);
			}
		}
		
		
		return true;

	}
	
	public override void onTriggerEffect(GameObject obj) {
		
		if (!isActive) {
			return;
		}
		
		if (obj.GetComponent<Rigidbody>() == null) {
			return;
		}
		
		// Bodies whose gravity is already off are skipped, and that includes bodies already held.
		if (obj.GetComponent<Rigidbody>().useGravity == false) {
			return;
		}
		
		// Kinematic bodies are taken only if tagged to wake on force, and then they become
		// dynamic.
		if (obj.GetComponent<Rigidbody>().isKinematic) {
			
			if (obj.tag.Equals(MyGameMgr.TAG_WAKE_ON_FORCE)) {
				obj.GetComponent<Rigidbody>().isKinematic = false;
			}
			else {
				return;
			}
		}
		
		if (!listBodies.Contains(obj)) {
			listBodies.Add(obj);
			obj.GetComponent<Rigidbody>().useGravity = false;
		}
	}
	
	
	public void resetRagdoll(GameObject obj) {
		GameActor actor = obj.GetComponent<GameActor>();
		if (!actor.isDead()) {
			actor.setRagdoll(false);
		}
	}

}
