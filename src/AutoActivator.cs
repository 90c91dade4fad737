/*
 * Sends the activate message to the target when an object on the player layer enters this trigger,
 * ignoring a missing receiver.
 */
using UnityEngine;

public class AutoActivator : MonoBehaviour {
	public GameObject targetToActivate;
	
	protected Vector3 dir;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER) {
			return;
		}
		
		targetToActivate.SendMessage(SwipeLook.MSG_ACTIVATE, SendMessageOptions.DontRequireReceiver);
	}
}
