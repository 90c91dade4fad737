/*
 * Base view mode whose update, onEnter and onLeave do nothing. Shakes go straight to
 * CameraShakeHandler and landings notify the player's model. tCamControl is left for subclasses to
 * set.
 */
using UnityEngine;

public class CameraMode 
{
	public Camera    cam;
	public Transform tCam;
	public Transform tCamControl;
	
	public CameraMode( Camera cam ) 
	{
		this.cam    = cam;
		this.tCam = cam.transform;
	}
	
	public virtual void update( Quaternion qCameraTarget )
	{
	}
	
	public virtual void onEnter()
	{
	}
	
	public virtual void onLeave()
	{
	}

	public virtual void shakeCamera( Vector3 sourcePos, float power, float duration )
	{
		CameraShakeHandler.instance.shake( sourcePos, power, duration );
	}
	
	public virtual void shakeCameraFinished()
	{
	}

	public virtual void onLanded( float landPower )
	{
		// Landings during a cut scene are ignored.
		if ( CutScene.cutSceneIsRunning )
			return;

		GameActorPlayer.instance.getModel().onLanded();
	}

	public virtual void onReset()
	{
	}

	/// <summary>
	/// Subclasses may return another camera, such as a VR eye.
	/// </summary>
	public virtual Camera getLookCamera()
	{
		return cam;
	}
}
