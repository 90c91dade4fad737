/*
 * Starts only through onActivate; its empty OnTriggerEnter replaces the base trigger start.
 */
using UnityEngine;

public class CutSceneSimpleActivator : CutSceneSimple {

	void Start () {
		
	}
	
	void OnTriggerEnter(Collider other) {
	}
	
	public void onActivate() {
		checkShouldStart();
	}
}
