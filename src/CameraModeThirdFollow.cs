/*
 * Detached follow camera that turns toward the camera control each frame and only moves when it
 * drifts out of a distance band around a point above the player. While the camera is between 5 and
 * 10 units from that point, updateTargetCamPos sets the target to the camera's own position, so it
 * stays put. Beyond 10 units the target becomes the point; closer than 5 it becomes a spot 5 units
 * from the point along the same line, and the damped lerp eases the camera toward the target.
 * Rotation and position damping come from the player's settings.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraModeThirdFollow : CameraMode
{
	protected Vector3 targetCamPos;
	protected Vector3 offset;

	////////////////////////////////////////////////////////////////////////////
	public CameraModeThirdFollow(Camera cam, Transform tCamControl) : base(cam)
	{
		this.tCamControl = tCamControl;
	}

    ////////////////////////////////////////////////////////////////////////////
    public override void update(Quaternion qCameraTarget)
	{
		// Rotation is eased before the target is refreshed, so the camera aims from the position
		// it reached last frame.
		slerpLookAtPlayer();
		
		updateTargetCamPos();		
		
		// the following line lerps (linear interpolation) each frame
		slerpToTargetCamPos();
	}
	
	////////////////////////////////////////////////////////////////////////////
	public override void onEnter()
	{
		// Unparented so the camera keeps its own world position between frames, which the
		// hold-still band relies on.
		tCam.parent = null;
		GameActorPlayer.instance.setActiveModel(GameActorPlayer.instance.getModelThird());
	}
	
	////////////////////////////////////////////////////////////////////////////
	protected virtual void updateTargetCamPos()
	{
		Vector3 posReal = GameActorPlayer.instance.myTransform.TransformPoint(GameActorPlayer.instance.cameraOffset);
		// The height always uses the weapon third-person height, whatever the player's state.
		posReal += tCamControl.up * (GameActorPlayer.instance.camHeightWeaponThirdPerson);
		
		// The default target is the current position, which means no movement this frame.
		targetCamPos = tCam.position;
		
		// prevent from lagging too much
		if(Vector3.Distance(tCam.position, posReal) > 10f)
		{
			targetCamPos = posReal;
		}
		// prevent from getting too close
		else if(Vector3.Distance(tCam.position, posReal) < 5f)
		{
            // Below 5 units the target is pushed back out to 5 units from the real point, so the
            // camera backs off along its current line.
            targetCamPos = posReal + (tCam.position - posReal).normalized * 5f;
		}
	}


	////////////////////////////////////////////////////////////////////////////
	public void lookAtPlayer()
	{
		tCam.rotation = Quaternion.LookRotation(tCamControl.position - tCam.position);
	}

	////////////////////////////////////////////////////////////////////////////
	public void slerpLookAtPlayer()
	{
		tCam.rotation = Quaternion.Slerp(tCam.rotation, Quaternion.LookRotation(tCamControl.position - tCam.position), GameActorPlayer.instance.rotationalDamping * SimpleGUI.instance.timeDeltaReal);
	}
	
	////////////////////////////////////////////////////////////////////////////
	public void slerpLookToCamControl()
	{
		tCam.rotation = Quaternion.Slerp(tCam.rotation, tCamControl.rotation, Time.deltaTime * GameActorPlayer.instance.rotationalDamping);
	}

    ////////////////////////////////////////////////////////////////////////////
    public void slerpToTargetCamPos()
	{
        this.tCam.position = Vector3.Lerp(tCam.position, targetCamPos, Time.deltaTime * GameActorPlayer.instance.positionDamping);

    }

    ////////////////////////////////////////////////////////////////////////////
    public void slerpToTargetCamPosRealTime()
	{
		tCam.position = Vector3.Lerp(tCam.position, targetCamPos, SimpleGUI.instance.timeDeltaReal * GameActorPlayer.instance.positionDamping);
	}
}
