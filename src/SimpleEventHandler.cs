using UnityEngine;

/// <summary>
/// Base class for event handling.
/// Classes that want to respond to events should extend this class.
/// </summary>
public class SimpleEventHandler : MonoBehaviour {

	public virtual void onEvent(SimpleGUIElement elem) {
		
	}
	
	public virtual void onShowElement(SimpleGUIElement elem) {
		
	}
}
