/*
 * Free camera mode that detaches the camera, leaves it unmoved each frame, and moves the audio
 * listener onto it so sounds are heard from the camera. onLeave puts the listener back under the
 * player with a zeroed local pose, so every enter must be matched by a leave. onReset is empty, so
 * a reset does not snap the camera back behind the player.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraModeFree : CameraModeThird
{
    ////////////////////////////////////////////////////////////////////////////
    public CameraModeFree(Camera cam, Transform tCamControl) : base(cam, tCamControl)
    {

    }

    ////////////////////////////////////////////////////////////////////////////
    public override void update(Quaternion qCameraTarget)
	{
	
	}
	
	////////////////////////////////////////////////////////////////////////////
	public override void onEnter()
	{
		tCam.parent = null;
		GameActorPlayer.instance.setActiveModel(GameActorPlayer.instance.getModelThird());

		// Set sound to actual camera pos
		GameActorPlayer.instance.audioListener.transform.parent = tCam;
		// Zeroing the local pose after reparenting puts the listener exactly at the camera's
		// position and orientation.
		GameActorPlayer.instance.audioListener.transform.localPosition = Vector3.zero;
		GameActorPlayer.instance.audioListener.transform.localRotation = Quaternion.identity;
	}

	////////////////////////////////////////////////////////////////////////////
	public override void onLeave()
	{
		// Revert sound to original pos
		GameActorPlayer.instance.audioListener.transform.parent = GameActorPlayer.instance.transform;
		GameActorPlayer.instance.audioListener.transform.localPosition = Vector3.zero;
		GameActorPlayer.instance.audioListener.transform.localRotation = Quaternion.identity;		
	}

	////////////////////////////////////////////////////////////////////////////
	public override void onReset()
	{
	}

}
