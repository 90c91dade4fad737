/*
 * Third-person riding view. Each update computes a point behind and above the mount, pulls it in
 * front of any obstacle and eases the camera there. While flying it tilts the camera for strafing,
 * moving back and turning, and touching the ground dismounts the player. Landing shakes the camera
 * and notifies the ridable model.
 */
using UnityEngine;

public class CameraModeRide : CameraMode 
{
	protected Vector3 targetCamPos;
	protected Vector3 offset;
	protected Quaternion qFlyingRot;

	protected float     dCam;
	protected Vector3   basePos;

	protected Vector3   vDiff;
	protected RaycastHit hit;

	public CameraModeRide( Camera cam, Transform tCamControl ) : base( cam ) 
	{
		this.tCamControl  = tCamControl;
	}
	
	public override void onEnter()
	{
		tCam.parent        = tCamControl;
		tCam.localRotation = Quaternion.identity;
		
		GameActorPlayer.instance.setActiveModel( GameActorPlayer.instance.getModelThird() );

		// Seeding the banking rotation with CamControl's current rotation keeps the first frames
		// from swinging.
		qFlyingRot = tCamControl.rotation;
	}
	
	public override void onLeave()
	{
		cam.fieldOfView = CameraMgr.CAM_FOV_DEFAULT;
	}
	
	public override void update( Quaternion qCameraTarget )
	{
		updateTargetCamPos();

		slerpToTargetCamPos();

		if ( GameActorPlayer.instance.isFlying )
		{
			if ( GameActorPlayer.instance.getCharacterController().isGrounded )
			{
				GameActorPlayer.instance.dismount();
				return;
			}

			if ( GameActorPlayer.instance.moveStateBase == Actor.MoveState.STRAFE_LEFT )
			{
				tCam.rotation = Quaternion.Lerp( tCam.rotation, tCamControl.rotation * Quaternion.Euler(  0,  0, -15 ), 3 * Time.deltaTime );
			}
			else if ( GameActorPlayer.instance.moveStateBase == Actor.MoveState.STRAFE_RIGHT )
			{
				tCam.rotation = Quaternion.Lerp( tCam.rotation, tCamControl.rotation * Quaternion.Euler( 0,  0,  15 ), 3 * Time.deltaTime );
			}
			else if ( GameActorPlayer.instance.moveStateBase == Actor.MoveState.MOVE_BACK )
			{
				tCam.rotation = Quaternion.Lerp( tCam.rotation, tCamControl.rotation * Quaternion.Euler( -15, 0,   0 ), 3 * Time.deltaTime );
			}
			else
			{
				if ( GameActorPlayer.instance.isTurning )
				{
					if ( GameActorPlayer.instance.turnAggregate < 0 )
					{
						// A turnAggregate below zero banks 15 degrees one way, and zero or above
						// banks the other way. qFlyingRot moves at 5*deltaTime and the camera
						// follows it at deltaTime, so the motion is smoothed twice.
						qFlyingRot = Quaternion.Lerp( qFlyingRot, tCamControl.rotation * Quaternion.Euler(  0,  0,  -15 ), 5 * Time.deltaTime );
					}
					else
					{
						qFlyingRot = Quaternion.Lerp( qFlyingRot, tCamControl.rotation * Quaternion.Euler(  0,  0,   15 ), 5 * Time.deltaTime );
					}
				}
				else
				{
					qFlyingRot = Quaternion.Lerp( qFlyingRot, tCamControl.rotation, 5 * Time.deltaTime );
				}

				tCam.rotation = Quaternion.Slerp( tCam.rotation, qFlyingRot, Time.deltaTime );
			}
		}
	}
	
	protected virtual void updateTargetCamPos()
	{
		// The player's cameraOffset plus the ridable model's camOffset is in the player's local
		// space and is turned into a world point.
		basePos = GameActorPlayer.instance.myTransform.TransformPoint( GameActorPlayer.instance.cameraOffset + 
		                                                               GameActorPlayer.instance.getEffectRidable().getRidableModel().camOffset );

		// With camDistanceWeaponThirdPerson 2 and camHeightWeaponThirdPerson 1, the target is 3
		// units behind and 1.2 units above basePos along CamControl's axes.
		targetCamPos  = basePos + tCamControl.forward * ( -1.5f * GameActorPlayer.instance.camDistanceWeaponThirdPerson );
		targetCamPos += tCamControl.up *  ( GameActorPlayer.instance.camHeightWeaponThirdPerson + 0.2f );
		
		dCam = Vector3.Distance( targetCamPos, basePos );

		vDiff = targetCamPos - basePos;
		// A sphere of radius 0.2 swept from basePos toward the target finds world or activatable
		// geometry in the way; the camera then stops about 0.5 units short of the hit, on the basePos
		// side, but no closer to basePos than the near clip plane.
		if ( Physics.SphereCast( basePos, 0.2f, vDiff.normalized, out hit, dCam, MyGameMgr.layerMaskWorldAndActivatable ) )
		{
			dCam = Mathf.Max( hit.distance, cam.nearClipPlane + 0.4f );
			targetCamPos = basePos + vDiff.normalized * ( dCam - 0.3f );
		}
	}
	
	public void slerpToTargetCamPos()
	{
		tCam.position = Vector3.Lerp( tCam.position, 
		                                targetCamPos,
		                                Time.deltaTime * GameActorPlayer.instance.positionDamping );
	}

	public override void onLanded( float landPower )
	{
		if ( !CutScene.cutSceneIsRunning )
		{
			// Calls CameraShakeHandler directly, so CameraMgr's power and distance checks do not
			// apply; the ridable model is notified of the landing even during a cut scene.
			CameraShakeHandler.instance.shake( cam.transform.position, landPower, 0.4f );
		}
		
		GameActorPlayer.instance.getEffectRidable().getRidableModel().onLanded();
	}
}
