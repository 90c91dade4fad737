/*
 * Holds a head model name and a beard index as inspector data.
 */
using UnityEngine;

public class CustomizeModel : MonoBehaviour {

	public string headModelName;
	public int indexCustomBeard;

	// Use this for initialization
	void Start () {
	}
}
