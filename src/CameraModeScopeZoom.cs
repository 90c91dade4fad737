/*
 * Zoomed scope view. On enter the field of view narrows to 15 degrees, the camera is attached to
 * the first-person model's head mount point with a fixed local rotation, and the scope GUI
 * elements are shown. On leave the default near plane, field of view and GUI are restored. Each
 * update turns CamControl toward the target rotation and eases the camera back to its resting
 * local position, which shakeCameraFinished resets. The second class keeps the camera under
 * CamControl and places it 20 units ahead along its forward axis.
 */
using UnityEngine;

public class CameraModeScopeZoom : CameraMode 
{
	protected Vector3 targetLocalPos;
	protected float   timeEnter;

	public CameraModeScopeZoom( Camera cam, Transform tCamControl ) : base( cam ) 
	{
		this.tCamControl = tCamControl;
	}
	
	public override void update( Quaternion qCameraTarget )
	{
		tCamControl.localRotation = Quaternion.Slerp( tCamControl.localRotation, qCameraTarget, 10 * Time.smoothDeltaTime );

		tCam.localPosition = Vector3.Lerp( tCam.localPosition, 
											targetLocalPos,
											Time.deltaTime * GameActorPlayer.instance.positionDamping );
	}
	
	public override void onEnter()
	{
		timeEnter = Time.time;

		cam.nearClipPlane = CameraMgr.CAM_NEAR_FIRST;
		// 15 degrees is a quarter of the default 60-degree angle.
		cam.fieldOfView   = 15;

		readyFirstPersonModel();
		SimpleGUI.instance.showElementsWithTag( "GuiScope" );
	}
	
	protected void readyFirstPersonModel()
	{
		GameActorPlayer.instance.setActiveModel( GameActorPlayer.instance.getModelFirst() );
		
		// The world position comes from CamControl before reparenting, and the resulting local
		// offset from the head becomes the resting target.
		tCam.position = tCamControl.position;

		tCam.parent = GameActorPlayer.instance.getModelFirst().getMountPointByName( GameModel.MOUNT_HEAD );
		tCam.localRotation = Quaternion.Euler( 270, 90, 0 );

		targetLocalPos = tCam.localPosition;
	}

	public override void onLeave()
	{
		cam.nearClipPlane = CameraMgr.CAM_NEAR_DEFAULT;
		cam.fieldOfView   = CameraMgr.CAM_FOV_DEFAULT;
		SimpleGUI.instance.hideElementsWithTag( "GuiScope" );
	}
	
	public override void shakeCamera( Vector3 sourcePos, float power, float duration )
	{
		CameraShakeHandler.instance.shake( sourcePos, power, duration, true );
	}
	
	public override void shakeCameraFinished()
	{
		tCam.position = tCamControl.position;
		tCam.localRotation = Quaternion.Euler( 270, 90, 0 );
		targetLocalPos = tCam.localPosition;
	}
}

public class CameraModeScopeZoomOld : CameraMode 
{
	protected Vector3 targetLocalPos;
	protected float   timeEnter;

	public CameraModeScopeZoomOld( Camera cam, Transform tCamControl ) : base( cam ) 
	{
		this.tCamControl = tCamControl;
	}
	
	public override void update( Quaternion qCameraTarget )
	{
		// Uses a factor of 20, twice the rate used by the other modes.
		tCamControl.localRotation = Quaternion.Slerp( tCamControl.localRotation, qCameraTarget, 20 * Time.smoothDeltaTime );

		// The position is recomputed every frame rather than eased.
		tCam.position = tCamControl.position + tCamControl.forward * 20;
	}
	
	public override void onEnter()
	{
		timeEnter         = Time.time;
		cam.nearClipPlane = CameraMgr.CAM_NEAR_FIRST;
		readyFirstPersonModel();
	}

	protected void readyFirstPersonModel()
	{
		GameActorPlayer.instance.setActiveModel( GameActorPlayer.instance.getModelFirst() );
		
		tCamControl.localPosition = GameActorPlayer.instance.cameraOffset;
		tCam.position = tCamControl.position;
		tCam.rotation = tCamControl.rotation;
		tCam.parent   = tCamControl;
		targetLocalPos = tCam.localPosition;
	}

	protected void readyFirstPersonModelOld()
	{
		GameActorPlayer.instance.setActiveModel( GameActorPlayer.instance.getModelFirst() );
		
		tCam.position = tCamControl.position;

		tCam.parent = GameActorPlayer.instance.getModelFirst().getMountPointByName( GameModel.MOUNT_HEAD );
		tCam.localRotation = Quaternion.Euler( 270, 90, 0 );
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
		tCam.rotation = tCamControl.rotation;
		targetLocalPos = tCam.localPosition;
	}
}
