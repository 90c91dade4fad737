using UnityEngine;

/// <summary>
/// Switches physics on for a kinematic target the first time an object on a listed layer enters
/// this trigger (layer 8 by default).
/// </summary>
public class WorldActivatorPhysics : MonoBehaviour
{
	public GameObject objTarget;
	public int[] triggerLayers = new int[] {8};
	
	void OnTriggerEnter(Collider other)
	{
		//ignore the event if already activated
		if(!objTarget.GetComponent<Rigidbody>().isKinematic) {
			return;	
		}
		
		for(int i=0; i<triggerLayers.Length; i++) {
			if(other.gameObject.layer == triggerLayers[i]) {
				objTarget.GetComponent<Rigidbody>().isKinematic=false;
				objTarget.GetComponent<Rigidbody>().WakeUp();
				if(GetComponent<AudioSource>() != null) GetComponent<AudioSource>().Play();
				break;
			}
		}
	}
}
