using UnityEngine;

//Select to select parent at run time for dynamic containers
[AddComponentMenu("SimpleGUI/BtnSetActiveChild")]
public class BtnSetActiveChild : SimpleEventHandler {
	
	//If we need to select a different guielement parent rather than our own parent
	//Designed for tabs which are implemented as toggles...
	//this could be an override, but we dont want extra coupling between simpleguielement classes
	//and the container code
	public SimpleGUIElement elemChildOptional;
	public bool triggerSelect;	//Call the onSelect function for the element
	
	void Awake () {
		
	}

	public override void onEvent(SimpleGUIElement elem) {
		var elemToUse = elem;
		
		//Is a particular container defined?
		if (elemChildOptional != null) {
			elemToUse = elemChildOptional;
		}
		
		if (elemToUse.getParent() != null && elemToUse.getParent().isContainer()) {
			var c = ((SimpleGUIContainer) elemToUse.getParent());
			c.setActiveChild(elemToUse, triggerSelect);
		}
		
		
	}
}
