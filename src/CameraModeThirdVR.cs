/*
 * VR view used for both the first- and third-person modes. The camera is fixed at the CamControl
 * origin, the first-person model is attached to the right eye so it follows the head, and camera
 * shakes are ignored. The ride variant attaches the model to the player instead.
 */
using UnityEngine;

public class CameraModeVR : CameraMode 
{
	public Transform tRightEye;

	public CameraModeVR( Camera cam, Transform tCamControl ) : base( cam ) 
	{
		this.tCamControl = tCamControl;
		// The CameraRight object must exist when CameraMgr is created in VR.
		this.tRightEye   = GameObject.Find("CameraRight").transform;
	}

	public override Camera getLookCamera()
	{
		return tRightEye.GetComponent<Camera>();
	}

	public override void update( Quaternion qCameraTarget )
	{
	}
	
	public override void onEnter()
	{
		GameActorPlayer.instance.setActiveModel( GameActorPlayer.instance.getModelFirst() );

		tCam.parent        = tCamControl;
		tCam.localRotation = Quaternion.identity;
		tCam.localPosition = Vector3.zero;

		// Position is set before parenting because assigning a parent keeps the world position.
		GameActorPlayer.instance.getModelFirst().transform.position = GameActorPlayer.instance.transform.position;
		GameActorPlayer.instance.getModelFirst().transform.parent   = tRightEye;
		GameActorPlayer.instance.getModelFirst().transform.localRotation   = Quaternion.identity;
	}
	
	public override void onLeave()
	{
	}

	public override void shakeCamera( Vector3 sourcePos, float power, float duration )
	{
	}
	
	public override void shakeCameraFinished()
	{
	}
}

public class CameraModeRideVR : CameraModeVR 
{
	public CameraModeRideVR( Camera cam, Transform tCamControl ) : base( cam, tCamControl ) 
	{
	}
	
	public override void onEnter()
	{
		GameActorPlayer.instance.setActiveModel( GameActorPlayer.instance.getModelFirst() );

		tCam.parent        = tCamControl;
		tCam.localRotation = Quaternion.identity;
		tCam.localPosition = Vector3.zero;
		
		// Here the parent is set first, so the model follows the player's body rather than the
		// eye.
		GameActorPlayer.instance.getModelFirst().transform.parent = GameActorPlayer.instance.transform;
		GameActorPlayer.instance.getModelFirst().transform.position = GameActorPlayer.instance.transform.position;
		GameActorPlayer.instance.getModelFirst().transform.localRotation   = Quaternion.identity;
	}
}
