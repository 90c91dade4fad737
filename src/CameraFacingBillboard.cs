/*
 * Turns the object every frame to face along the viewing direction of the camera that CameraMgr
 * reports, keeping that camera's up direction. The reverse flag makes it face the opposite way.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	public bool reverse = false;
	
	protected Transform tCam;
	protected Transform myTransform;

	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
		
		if (Camera.main != null) {
			tCam = Camera.main.transform;
		}
		else
		{
			// If there is no main camera at startup, the component switches itself off and Update
			// never runs.
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (reverse) {
			myTransform.LookAt(myTransform.position + CameraMgr.instance.cameraMode.getLookCamera().transform.rotation * Vector3.forward, 
			CameraMgr.instance.cameraMode.getLookCamera().transform.rotation * Vector3.up);
		
		} else {
			myTransform.LookAt(myTransform.position + CameraMgr.instance.cameraMode.getLookCamera().transform.rotation * Vector3.back,
			CameraMgr.instance.cameraMode.getLookCamera().transform.rotation * Vector3.up);
		}
	}
}
