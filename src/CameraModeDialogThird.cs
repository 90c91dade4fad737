/*
 * Over-the-shoulder dialog camera that is placed once per setDialogTarget call and is not moved by
 * update. It sits 1.5 units above the player, 0.7 behind and 1.4 to the player's left, aimed at a
 * point 1.5 units above the actor. Because updateTargetCamPos is empty, the inherited onReset
 * snaps the camera to the last position setDialogTarget chose.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraModeDialogThird : CameraModeThird
{
	protected Vector3 lookAtPos;
	protected Quaternion qRestore;
	protected Vector3 posRestore;

    ////////////////////////////////////////////////////////////////////////////
    public CameraModeDialogThird(Camera cam, Transform tCamControl) : base(cam, tCamControl)
    {

    }

    ////////////////////////////////////////////////////////////////////////////
    public override void update(Quaternion qCameraTarget)
	{
	
	}

	////////////////////////////////////////////////////////////////////////////
	protected override void updateTargetCamPos()
	{
		// do not update automatically for dialog third person cam
	}

	////////////////////////////////////////////////////////////////////////////
	public void setDialogTarget(GameActor actor)
	{
		lookAtPos = actor.myTransform.position + 1.5f * Vector3.up;
		targetCamPos = GameActorPlayer.instance.myTransform.position + Vector3.up * 1.5f;
		targetCamPos += GameActorPlayer.instance.myTransform.forward * -0.7f;
		targetCamPos += GameActorPlayer.instance.myTransform.right * -1.4f;

		tCam.position = targetCamPos;
		tCam.LookAt(lookAtPos);
	}

	////////////////////////////////////////////////////////////////////////////
	public override void onEnter()
	{
		tCam.parent = null;
		// Records the camera's world pose on entry, before any dialog target moves it.
		qRestore = tCam.rotation;
		posRestore = tCam.position;
		GameActorPlayer.instance.setActiveModel(GameActorPlayer.instance.getModelThird());
	}

	////////////////////////////////////////////////////////////////////////////
	public override void onLeave()
	{
    }
}
