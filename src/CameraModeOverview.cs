/*
 * Overview camera mode with a fixed rotation of 60 degrees pitch and 45 yaw, set on entry. Each
 * frame the target is 5 units above the player and 2 units back along the camera's forward. Since
 * the rotation never changes here, that offset stays constant, and only the damped slerp makes the
 * camera trail the player.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraModeOverview : CameraModeThird
{	
	////////////////////////////////////////////////////////////////////////////
    public CameraModeOverview(Camera cam, Transform tCamControl) : base(cam, tCamControl)
    {
	}

    ////////////////////////////////////////////////////////////////////////////
    public override void update(Quaternion qCameraTarget)
	{
		updateTargetCamPos();		
		
		// the following line slerps (sphereical interpolation) each frame
		slerpToTargetCamPos();
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void updateTargetCamPos()
	{
		targetCamPos = GameActorPlayer.instance.myTransform.position + Vector3.up * 5f;
		targetCamPos += tCam.forward * -2f;
	}
	
	////////////////////////////////////////////////////////////////////////////
	public override void onEnter()
	{
		tCam.parent = null;
		tCam.rotation = Quaternion.Euler(60f, 45f, 0f);
		GameActorPlayer.instance.setActiveModel(GameActorPlayer.instance.getModelThird());
	}
}
