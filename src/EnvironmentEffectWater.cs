/*
 * Water volume: colliders entering on listed layers get a splash and a ring effect at the surface
 * height, and actors can be switched to swimming. Each entrant gets one ring kept in
 * dictWaterRing. A coroutine per entrant moves the ring every frame until OnTriggerExit removes
 * the key, which ends that loop and fades the ring out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnvironmentEffectWater : EnvironmentEffect {
	public GameObject prefabWaterRing;
	public Transform tWaterSurfaceHeight;
	protected float effectPosY;
	public bool enableSwimming;
	protected Vector3 pos;
	protected Dictionary<GameObject, GameObject> dictWaterRing = new Dictionary<GameObject, GameObject>();

	void Start() {
		// tWaterSurfaceHeight must be set; only its height is used.
		effectPosY = tWaterSurfaceHeight.position.y;
	}

	void OnTriggerEnter(Collider other) {
		for (int i = 0; i < triggerLayers.Length; i++) {
			if (other.gameObject.layer == triggerLayers[i]) {
				pos = other.transform.position;
				pos.y = effectPosY;
				createEffect(pos);

				if (enableSwimming) {
					GameActor actor=other.GetComponent<GameActor>();
					if (actor != null) {
						if (actor.isRiding) {
							actor.dismount();
						}
						actor.isSwimming = true;
					}
				}

				// One ring per object, so a second enter before an exit adds none.
				if (!dictWaterRing.ContainsKey(other.gameObject)) {
					GameObject objWaterRing = (GameObject)GameObject.Instantiate(prefabWaterRing);
					objWaterRing.transform.position = pos;
					dictWaterRing.Add(other.gameObject, objWaterRing);

					StartCoroutine(trackWaterRing(other.gameObject));
				}

				break;
			}
		}
	}

	protected IEnumerator trackWaterRing(GameObject objToTrack) {
		GameObject objWaterRing;

		GameActor actor = objToTrack.transform.root.gameObject.GetComponent<GameActor>();
		while (dictWaterRing.TryGetValue(objToTrack, out objWaterRing)) {
			pos = objToTrack.transform.position;
			if (actor != null) {
				// Places the ring half a unit ahead of the actor, flattened to the surface height.
				pos += actor.myTransform.forward * 0.5f;
			}			
			pos.y = effectPosY;
			objWaterRing.transform.position = pos;
			if (actor != null) {
				if (actor.moveStateBase == Actor.MoveState.NONE) {
					objWaterRing.GetComponent<ParticleEmitter>().emit = false;
				} else {
					objWaterRing.GetComponent<ParticleEmitter>().emit = true;
				}

				if (enableSwimming) {
					// An actor more than one unit under the surface gets moveY set to 0.2, which
					// lifts it back up.
					if (actor.myTransform.position.y < effectPosY-1.0f) {
						actor.moveY = 0.2f;
					}

					if (GetComponent<AudioSource>() != null && !GetComponent<AudioSource>().isPlaying) {
						GetComponent<AudioSource>().Play();
					}
				}
			}

			yield return null;
		}
	}
	
	void OnTriggerExit(Collider other) {
		GameObject objWaterRing;
		if(dictWaterRing.TryGetValue(other.gameObject, out objWaterRing)) {
			objWaterRing.GetComponent<ParticleEmitter>().emit=false;
			// Emission stops first, and the delay lets live particles fade before the ring is
			// removed.
			Destroy(objWaterRing, 2.0f);
		}
		dictWaterRing.Remove(other.gameObject);

		GameActor actor=other.GetComponent<GameActor>();
		if(actor!=null) {
			actor.isSwimming = false;

			// Only the player leaving stops the loop sound.
			if (actor.isPlayer() && enableSwimming) {
				if (GetComponent<AudioSource>() != null && GetComponent<AudioSource>().isPlaying) {
					GetComponent<AudioSource>().Stop();
				}
			}
		}
	}
}
