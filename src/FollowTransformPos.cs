/*
 * Keeps this object at a followed transform plus offset in each LateUpdate, optionally dropped
 * onto the world ground below and tilted to match its slope.
 */
using UnityEngine;

public class FollowTransformPos : MonoBehaviour
{
	public Transform tFollow;
	public string tFollowName;
	public Vector3 offset;
	public bool clampToWorld;
	
	private Transform myTransform;
	
	private bool initialized;
	
	private int layerMaskWorld=16384;
	
	/// <summary>
	/// Runs once, on the first LateUpdate; without tFollow it searches under the Player object by
	/// tFollowName and falls back to the Player itself.
	/// </summary>
	private void init()
	{
		initialized=true;
		myTransform=transform;
		if(tFollow==null)
		{
			if(tFollowName!=null && tFollowName!=string.Empty)
            {
                GameObject playerBase=GameObject.Find("Player");
                if(playerBase!=null)
                {
                    var found=GameUtil.FindFromBase(playerBase, tFollowName);
                    if(found!=null)
                        tFollow=found.transform;
                }
            }
			
			if(tFollow==null)
			{
				GameObject player=GameObject.Find("Player");
				if(player!=null)
				{
					tFollow=player.transform;
				}
			}
		}
	}
	
	private void LateUpdate()
	{
		if(!initialized)
			init();
		if(tFollow==null)
		{
			return;
		}
		
		myTransform.position=tFollow.position+offset;
		
		RaycastHit hitInfo;
		if(clampToWorld)
		{
			if(Physics.Raycast(new Ray(myTransform.position, -Vector3.up), out hitInfo, 10.0f, layerMaskWorld))
			{
				myTransform.position=hitInfo.point;
				// The cast starts at the offset position and reaches 10 units down, and the result
				// keeps offset.y above the hit point.
				myTransform.position+=new Vector3(0, offset.y);
				myTransform.rotation=Quaternion.FromToRotation (Vector3.up, hitInfo.normal);
			}
		}
	}
}
