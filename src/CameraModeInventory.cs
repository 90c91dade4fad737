/*
 * Inventory camera mode that detaches the camera and switches to the equip model, then leaves the
 * camera where it is. Both update and onLeave do nothing, so any placement while in this mode has
 * to come from elsewhere.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraModeInventory : CameraModeThird
{
    ////////////////////////////////////////////////////////////////////////////
    public CameraModeInventory(Camera cam, Transform tCamControl) : base(cam, tCamControl)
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
		GameActorPlayer.instance.setActiveModel(GameActorPlayer.instance.getModelEquip());
	}

	////////////////////////////////////////////////////////////////////////////
	public override void onLeave()
	{
	}

}
