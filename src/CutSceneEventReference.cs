/*
 * Gathers cut scene events from the GameObjects in objEvents. Each non-null, active entry
 * contributes one event per CutSceneEventSimple component that returns a non-null event, in array
 * order and then component order.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("CutScenes/CutSceneEventReference")]
public class CutSceneEventReference : MonoBehaviour {

	public GameObject[] objEvents;
	public GameObject[] objFinalEvents;


	public CutSceneEventReference() {
	}
	
	
	
	public List<CutSceneEvent> getListEvents() {
		List<CutSceneEvent> listEvents = new List<CutSceneEvent>();
		
		for (int i = 0; i < objEvents.Length; i++) {
			
			if (objEvents[i] != null && objEvents[i].gameObject.active) {
				
				CutSceneEventSimple[] evss = objEvents[i].GetComponents<CutSceneEventSimple>();
				
				for (int j = 0; j < evss.Length; j++) {
					CutSceneEvent evt = evss[j].createEvent();
				
					if (evt != null) {
						listEvents.Add( evt );
					}
					
				}
			}
			
		}
		
		return listEvents;
	}
	
	
}
