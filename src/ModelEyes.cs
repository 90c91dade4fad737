/*
 * MonoBehaviour exposing one GameObject field, objEyes, set in the inspector.
 */
using UnityEngine;

public class ModelEyes : MonoBehaviour {

	public GameObject objEyes;
	
	public ModelEyes() {
		
	}
}
