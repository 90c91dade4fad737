/*
 * First-person dialog camera mode that switches to the first-person model, copies the control's
 * pose onto the camera and mounts it on the model's head mount point. setDialogTarget then moves
 * the camera to one unit from the speaking actor, horizontally on the camera's side. It keeps the
 * camera's height and yaw and clears pitch and roll; update then leaves the camera there.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraModeDialog : CameraMode
{
    protected Vector3 targetLocalPos;
    ////////////////////////////////////////////////////////////////////////////
    public CameraModeDialog(Camera cam, Transform tCamControl) : base(cam)
    {
        this.tCamControl = tCamControl;
    }

    ////////////////////////////////////////////////////////////////////////////
    public override void update(Quaternion qCameraTarget)
	{
	
	}
	
	////////////////////////////////////////////////////////////////////////////
	public override void onEnter()
	{
		GameActorPlayer.instance.setActiveModel(GameActorPlayer.instance.getModelFirst());
		tCam.position = tCamControl.position;
		tCam.rotation = tCamControl.rotation;
		tCam.parent = GameActorPlayer.instance.getModelFirst().getMountPointByName(GameModel.MOUNT_HEAD);
        targetLocalPos = tCam.localPosition + tCamControl.forward;
    }

	////////////////////////////////////////////////////////////////////////////
	public void setDialogTarget(GameActor actor)
	{
		// With the camera at (5, 1.7, 0) and the actor at the origin, dif becomes (1, 0, 0) and
		// the camera ends at (1, 1.7, 0). If the camera is straight above the actor, dif is zero
		// and the camera lands on the actor's x and z.
		Vector3 dif = tCam.position - actor.myTransform.position;
		dif.y = 0;
		dif.Normalize();
		Vector3 newPos = actor.myTransform.position;
		newPos.y = tCam.position.y;
		newPos += dif;
		tCam.position = newPos;
		tCam.rotation = Quaternion.Euler(0, tCam.rotation.eulerAngles.y, 0);
	}

	////////////////////////////////////////////////////////////////////////////
	public override void onLeave()
	{
	}

}
