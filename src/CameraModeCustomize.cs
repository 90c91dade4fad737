/*
 * Customization camera mode that places the camera one unit along the control's forward from the
 * player's camera offset point, raised by the third-person height. It turns the camera toward the
 * control with damping every frame. Unlike the base mode, the camera is unparented and no
 * collision sphere cast is done.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraModeCustomize : CameraModeThird
{	
	////////////////////////////////////////////////////////////////////////////
	public CameraModeCustomize(Camera cam, Transform tCamControl) : base(cam, tCamControl)
	{
	}

	////////////////////////////////////////////////////////////////////////////
	public override void update(Quaternion qCameraTarget)
	{
		slerpLookAtPlayer();
		
		updateTargetCamPos();		
		
		// the following line slerps (sphereical interpolation) each frame
		slerpToTargetCamPos();
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void updateTargetCamPos()
	{
		targetCamPos = GameActorPlayer.instance.myTransform.TransformPoint(GameActorPlayer.instance.cameraOffset);
		targetCamPos += tCamControl.forward * 1f;
		targetCamPos += tCamControl.up * (GameActorPlayer.instance.camHeightThirdPerson);
	}
	
	////////////////////////////////////////////////////////////////////////////
	public override void onEnter()
	{
		tCam.parent = null;
		GameActorPlayer.instance.setActiveModel(GameActorPlayer.instance.getModelThird());
	}

}
