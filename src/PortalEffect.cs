/*
 * Pulls every living NPC, then the player, toward tTargetPos in one coroutine started when the
 * object starts. NPCs entering the trigger on the enemy or friendly layer are passed to
 * GameUtil.setActiveState with false and leave a hit effect that is destroyed after two seconds.
 * The first phase loops until no living NPC is active. The player is then drawn in until within
 * 1.5 units and knocked down. isCompleted is set last, so other code can read it through the
 * static instance to tell the effect has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class PortalEffect : MonoBehaviour 
{
	public static PortalEffect	instance = null;
	public bool isCompleted;

	public Transform tTargetPos;
	public GameObject objHitEffect;

	void Start ()
	{
		PortalEffect.instance = this;
		isCompleted = false;
		this.StartCoroutine(doPortalEffect());
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == MyGameMgr.LAYER_ENEMY || other.gameObject.layer == MyGameMgr.LAYER_FRIENDLY)
		{
			GameUtil.setActiveState(other.gameObject, false);
			GameObject goRocksEffect = (GameObject)GameObject.Instantiate(objHitEffect);
			goRocksEffect.transform.position = other.transform.position;
			GameObject.Destroy(goRocksEffect, 2);
		}
	}

	private IEnumerator doPortalEffect()
	{
		bool done = false;

		// move all visible NPCs to the target position.
		int activeNpcCount = 0;
		while (!done)
		{
			activeNpcCount = 0;

			foreach (GameActorNpc actorNpc in GameActorNpc.listAllNpc)
			{
				// Dead NPCs are skipped; inactive living ones are still pulled but not counted, so
				// the loop ends once every living NPC is inactive.
				if (!actorNpc.isDead())
				{
					if (actorNpc.gameObject.active)
					{
						activeNpcCount++;
					}

					// Ragdoll models move by physics: gravity is off, and each frame adds a force
					// of magnitude 2 toward the target plus a random torque.
					if (actorNpc.getModel().getModelDef().ragdollDeath)
					{
						if (!actorNpc.isRagdoll())
						{
							actorNpc.setRagdoll(true);
						}

						actorNpc.gravity = 0.0f;
						actorNpc.moveY = 0.0f;
						actorNpc.getModel().getRootRigidbody().AddForce(2*(tTargetPos.position - actorNpc.myTransform.position).normalized);
						actorNpc.getModel().getRootRigidbody().AddTorque(UnityEngine.Random.insideUnitSphere);
					}
					else
					{
						// Other models move directly: each frame covers deltaTime of the remaining
						// gap, about 1/60 at 60 fps, so they ease in and slow near the target
						// while tumbling about local x.
						actorNpc.gravity = 0.0f;
						actorNpc.moveY = 0.0f;
						actorNpc.myTransform.position = Vector3.Lerp(actorNpc.myTransform.position, tTargetPos.position, Time.deltaTime);
						actorNpc.myTransform.RotateAroundLocal(Vector3.right, Time.deltaTime*20);
					}
				}
			}

			if (activeNpcCount == 0)
			{
				done = true;
			}

			yield return null;
		}

		yield return null;

		// now move the player
		done = false;
		while (!done)
		{
			GameActorPlayer.instance.moveY = 0.0f;
			GameActorPlayer.instance.myTransform.RotateAroundLocal(Vector3.right, Time.deltaTime*20);
			// The player closes twice as fast, about 2*deltaTime of the gap per frame; since a
			// lerp only approaches the target, the loop stops at 1.5 units.
			GameActorPlayer.instance.myTransform.position = Vector3.Lerp(GameActorPlayer.instance.myTransform.position, tTargetPos.position, Time.deltaTime*2);

			if (Vector3.Distance(GameActorPlayer.instance.myTransform.position, tTargetPos.position) < 1.5f)
			{
				done = true;
			}

			yield return null;
		}

		// Knockdown comes only after arrival, and isCompleted stays false until it has been
		// called.
		GameActorPlayer.instance.onKnockdown(5);

		isCompleted = true;
	}
}
