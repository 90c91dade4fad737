/*
 * Forwards each event, unchanged, to every handler in targetHandlers, in array order.
 */
using UnityEngine;

public class BtnLink : SimpleEventHandler {
	
	public SimpleEventHandler[] targetHandlers;
	void Awake () {
		
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		for (int i=0; i < targetHandlers.Length; ++i) {
			targetHandlers[i].onEvent(elem);
		}
		
	}
}
