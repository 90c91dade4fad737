/*
 * First-person view with the camera as a child of CamControl, placed at the player's cameraOffset.
 * Each update turns CamControl toward the requested rotation and eases the camera back to its
 * resting local position. Shakes that displace the camera are undone in shakeCameraFinished.
 */
using UnityEngine;

public class CameraModeFirst : CameraMode 
{
	protected Vector3 targetLocalPos;
	protected float     timeNextPositionCam;
	
	public CameraModeFirst( Camera cam, Transform tCamControl ) : base( cam ) 
	{
		this.tCamControl = tCamControl;
	}
	
	public override void update( Quaternion qCameraTarget )
	{
		// At 60 frames per second, 10 * smoothDeltaTime covers about a sixth of the remaining
		// angle each frame.
		tCamControl.localRotation = Quaternion.Slerp( tCamControl.localRotation, qCameraTarget, 10 * Time.smoothDeltaTime );
		
		tCam.localPosition = Vector3.Lerp( tCam.localPosition, 
											targetLocalPos,
											Time.deltaTime * GameActorPlayer.instance.positionDamping );
		
		if ( Time.time > timeNextPositionCam )
		{
			// timeNextPositionCam starts at zero, so the first update repositions the camera;
			// after that it happens once a second.
			timeNextPositionCam = Time.time + 1;
			
			positionCam();
		}
	}
	
	public override void onEnter()
	{
		readyFirstPersonModel();
		cam.nearClipPlane = CameraMgr.CAM_NEAR_FIRST;
    }

	protected void readyFirstPersonModel()
	{
		GameActorPlayer.instance.setActiveModel( GameActorPlayer.instance.getModelFirst() );
		positionCam();
	}
	
	protected void positionCam()
	{
		tCamControl.localPosition = GameActorPlayer.instance.cameraOffset;
		// Because the world position is matched before parenting, the local position becomes zero,
		// which is stored as the resting target.
		tCam.position = tCamControl.position;
		tCam.rotation = tCamControl.rotation;
		tCam.parent   = tCamControl;
		targetLocalPos = tCam.localPosition;
	}
	
	public override void onLeave()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_DEFAULT;
	}

	public override void shakeCamera( Vector3 sourcePos, float power, float duration )
	{
		CameraShakeHandler.instance.shake( sourcePos, power, duration, true );
	}
	
	public override void shakeCameraFinished()
	{
		tCam.position = tCamControl.position;
		targetLocalPos = tCam.localPosition;
	}
}
