/*
 * Turns this transform's local movement into CharacterController motion. Each LateUpdate, which
 * runs after animation, passes any offset from the starting local position to the root's
 * controller Move and then snaps the transform back.
 */
using UnityEngine;

public class RootMotionCapture : MonoBehaviour {
	private Transform myTransform;
	private Vector3 basePos;
	private Vector3 deltaPos;
	private CharacterController cc;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		
		basePos = myTransform.localPosition;
		
		cc = myTransform.root.GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void LateUpdate() {		
		if (cc == null) {
			return;
		}
		
		deltaPos = myTransform.localPosition - basePos;
		if (deltaPos != Vector3.zero) {			
			cc.Move(deltaPos);
		}
		
		myTransform.localPosition = basePos;
	}
}
