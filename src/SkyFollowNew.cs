/*
 * Keeps a sky object centred under the main camera in x and z each frame after Update-time
 * movement. It also tracks the player's height plus yOffset, unless fixedY keeps the y read in
 * Start. Nothing moves while no player exists.
 */
using UnityEngine;

public class SkyFollowNew : MonoBehaviour
{
	public float		yOffset	= -50;
    public bool         fixedY;
	
	protected Transform	myTransform;
	protected Vector3	pos;
	
	private void Start()
	{
        myTransform = transform;
        pos         = myTransform.position;
	}

    private void LateUpdate()
    {
        // update position
        if (GameActorPlayer.instance != null)
        {
            // lock x,z to camera position
            pos.x = CameraMgr.instance.camMain.transform.position.x;
            pos.z = CameraMgr.instance.camMain.transform.position.z;

            if (!fixedY)
            {
                pos.y = GameActorPlayer.instance.myTransform.position.y+yOffset;
            }
            myTransform.position = pos;
        }
    }
}
