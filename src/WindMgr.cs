using UnityEngine;
using System.Collections;

/// <summary>
/// Holds wind settings for a set of materials. updateOffsetFactor is a coroutine that moves
/// offsetFactor each second by a random step of ±0.1.
/// </summary>
public class WindMgr : MonoBehaviour
{
	public Material[] windMaterials;
	public float speedFactor=0.2f;
	public float power=0.2f;
	
	protected float currentTime=0;
	protected float offsetFactor = 0.6f;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	IEnumerator updateOffsetFactor()
	{
		while(true) {
			
			// About even odds of moving up or down, bounded to 0.3..1. Starting at 0.6, one step
			// gives 0.7 or 0.5.
			if(Random.Range(0,100)<50) {
				offsetFactor+=0.1f;
				if(offsetFactor>1) offsetFactor=1;
			}
			else {
				offsetFactor-=0.1f;
				if(offsetFactor<0.3f) offsetFactor=0.3f;
			}
			
			yield return new WaitForSeconds(1);
		}
	}
}
