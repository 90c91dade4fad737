/*
 * Teleports the player to the nearest tSafePos transform on entering the trigger and clears moveY.
 * With an empty array, closestIndex stays -1 and nothing happens.
 */
using UnityEngine;
public class SafetyCatch : MonoBehaviour
{
	public Transform[] tSafePos;
	
	protected float d;
	protected float dClosest;
	protected int closestIndex;

	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject != GameActorPlayer.instance.gameObject) {
			return;
		}
		
		closestIndex = -1;
		dClosest = 9999999f;
		for (int i=0; i<tSafePos.Length; ++i)
		{
			d = Vector3.Distance(tSafePos[i].position, GameActorPlayer.instance.myTransform.position);
			if (d < dClosest) {
				dClosest = d;
				closestIndex = i;
			}
		}
		
		if (closestIndex > -1) {
			GameActorPlayer.instance.moveY = 0;
			GameActorPlayer.instance.setWorldPositionAndRotation(tSafePos[closestIndex].position, tSafePos[closestIndex].rotation);
		}
	}
}
