/*
 * Holds hit and destroy audio clips as inspector data; it does nothing else.
 */
using UnityEngine;

public class EnergyShield : MonoBehaviour
{
	public AudioClip clipHit;
	public AudioClip clipDestroy;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
