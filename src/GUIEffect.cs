/*
 * Base GUI effect; execute does nothing and is for subclasses to override.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/GUIEffect")]
public class GUIEffect : MonoBehaviour {
	
	void Start () {
	
	}
	
	public virtual void execute(SimpleGUIElement elem) {
	}
}
