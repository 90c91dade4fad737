/*
 * First-person riding view built around one ridable effect, with the camera attached to the
 * first-person model's head while CamControl turns toward the requested rotation. While flying,
 * touching the ground switches the manager to Third, and strafing or moving back tilts the camera.
 * Leaving detaches the camera, removes the Ride handler from CameraMgr and removes the ridable
 * effect from the player.
 */
using UnityEngine;

public class CameraModeRideFirst : CameraMode 
{
	public GameEffectRidable gameEffectRidable;
	
	protected Vector3 targetLocalPos;

	public CameraModeRideFirst( GameEffectRidable gameEffectRidable, Camera cam, Transform tCamControl ) : base( cam ) 
	{
		this.tCamControl  = tCamControl;
		this.gameEffectRidable = gameEffectRidable;
	}
	
	public override void update( Quaternion qCameraTarget )
	{
		tCamControl.localRotation = Quaternion.Slerp( tCamControl.localRotation, qCameraTarget, 10 * Time.smoothDeltaTime );
		
		if ( GameActorPlayer.instance.isFlying )
		{
			if ( GameActorPlayer.instance.getCharacterController().isGrounded )
			{
				// The switch calls this mode's onLeave, which unregisters this handler, so update
				// returns at once.
				CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
				return;
			}
			
			if ( GameActorPlayer.instance.moveStateBase == Actor.MoveState.STRAFE_LEFT )
			{
				// Rolls 10 degrees for each strafe direction or pitches 15 degrees for moving
				// back, blending 3*deltaTime per frame; otherwise it relaxes toward CamControl at
				// a third of that rate.
				tCam.rotation = Quaternion.Lerp( tCam.rotation, tCamControl.rotation * Quaternion.Euler(  0,  0, -10 ), 3 * Time.deltaTime );
			}
			else if ( GameActorPlayer.instance.moveStateBase == Actor.MoveState.STRAFE_RIGHT )
			{
				tCam.rotation = Quaternion.Lerp( tCam.rotation, tCamControl.rotation * Quaternion.Euler( 0,  0,  10 ), 3 * Time.deltaTime );
			}
			else if ( GameActorPlayer.instance.moveStateBase == Actor.MoveState.MOVE_BACK )
			{
				tCam.rotation = Quaternion.Lerp( tCam.rotation, tCamControl.rotation * Quaternion.Euler( -15, 0,   0 ), 3 * Time.deltaTime );
			}
			else
			{
				tCam.rotation = Quaternion.Lerp( tCam.rotation, tCamControl.rotation, Time.deltaTime );
			}
		}
	}
	
	public override void onEnter()
	{
		GameActorPlayer.instance.setActiveModel( GameActorPlayer.instance.getModelFirst() );
		// Rotation is copied before parenting so the camera keeps CamControl's heading under the
		// head mount point.
		tCam.rotation = tCamControl.rotation;
		tCam.parent = GameActorPlayer.instance.getModelFirst().getMountPointByName( GameModel.MOUNT_HEAD );
		targetLocalPos = tCam.localPosition;
	}
	
	public override void onLeave()
	{
		tCam.parent = null;
		CameraMgr.instance.removeCameraModeHandler( CameraMgr.Mode.Ride );
		GameActorPlayer.instance.gameEffectMgr.removeGameEffect( gameEffectRidable );
	}
	
	public override void shakeCamera( Vector3 sourcePos, float power, float duration )
	{
		CameraShakeHandler.instance.shake( sourcePos, power, duration, true );
	}
}
