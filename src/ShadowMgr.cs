/*
 * Feeds one shared CharacterShadow caster with the player and the NPCs near the player, while
 * advanced shadows are on and the game is in play. Start spawns the caster, then
 * updateShadowCasters rebuilds its target lists once at once and then every second, sorting NPCs
 * into bands by their distance to the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShadowMgr : MonoBehaviour
{
	protected float maxDistanceFullShadow = 20.0f;
	protected float maxDistanceSimpleShadow = 30.0f;
	protected CharacterShadow cs;
	protected Vector3 defaultPos;

	//
	// gameobjects
	//
	public static ShadowMgr instance;
	public GameObject prefabShadowCaster;

	//
	// member vars
	//
	private float dist;
	private RaycastHit hitInfo;


	// Comparer for check Distance
	public static int Compare(GameActor actor1, GameActor actor2) {
		// The float difference is truncated toward zero, so actors whose distances differ by less
		// than one unit compare as equal.
		return (int) (Vector3.Distance (actor1.myTransform.position, GameActorPlayer.instance.myTransform.position) -
						Vector3.Distance (actor2.myTransform.position, GameActorPlayer.instance.myTransform.position));
	}
	

	void Awake() {
		defaultPos = transform.position;

		// Cleared here and set in Start only when shadows run, so other code sees null otherwise.
		instance = null;
	}
	
	void Start() {
		if (MyGameMgr.shadowMode != MyGameMgr.ShadowMode.ADVANCED) {
			gameObject.active = false;
			return;
		}

		if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY)
			return;

		instance = this;

		GameObject go = (GameObject) GameObject.Instantiate (prefabShadowCaster);
		go.transform.position = transform.position;
		cs = go.GetComponent<CharacterShadow> ();

		cs.setTarget (null);

		updateShadowCasters ();
		InvokeRepeating ("updateShadowCasters", 1.0f, 1.0f);
	}
	
	public void resetShadowCastPosition() {
		setShadowCastPosition (defaultPos);
	}
	
	public void setShadowCastPosition(Vector3 v) {
		transform.position = v;
		
		cs.transform.position = v;
	}
	
	public void updateShadowCasters() {
		cs.setTarget (GameActorPlayer.instance);

		cs.listTargets.Clear ();
		cs.listTargetsFar.Clear ();

		cs.listTargetsWorld.Clear ();

		foreach (GameActorNpc a in GameActorNpc.listAllNpc) {
			dist = Vector3.Distance (GameActorPlayer.instance.myTransform.position, a.myTransform.position);
			// With the default bands, an NPC 12 units away goes to the full list, one 25 away to
			// the far list, and one 35 away to neither.
			if (dist <= maxDistanceFullShadow) {
				cs.addTarget (a);
			} else if (dist <= maxDistanceSimpleShadow) {
				cs.addTargetFar (a);
			}
		}
	}
}
