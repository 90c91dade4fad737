/*
 * Button that labels itself with the description of one game option variable and, when released,
 * notifies an optional event handler and then cycles that variable through GameVarMgr. init must
 * run before use: it registers the button with SimpleGUI and takes the handler from objHandler if
 * set, otherwise from this GameObject.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnGameOption")]
public class BtnGameOption : SimpleButton {
	public string gameVarKey;
	public GameObject objHandler;
	
	private SimpleEventHandler btnHandler;
	
	public override void init () {
		if (initialized) {
			return;
		}
		
		base.init();
		
		createQuad();

		if (objHandler != null) {
			btnHandler = objHandler.GetComponent(typeof(SimpleEventHandler)) as SimpleEventHandler;
		}
		else {
			btnHandler = gameObject.GetComponent(typeof(SimpleEventHandler)) as SimpleEventHandler;			
		}
		
		// An invalid key only prints a warning and leaves the label unchanged, but the button is
		// still registered.
		if (!GameVarMgr.isValidGameVar(gameVarKey)) {
			print ("Warning: Button Game Option is mapped to invalid var");
		}
		else {
			var s = GameVarMgr.getOptionDesc(gameVarKey);
			setLabelText(s);
		}
		
		SimpleGUI.instance.addElement(this, true);
	}
	
	public override bool processActivated (Vector2 pos, int fingerId) {
		return true;
	}
	
	public override bool processActiveContinued (Vector2 pos, Vector2 posDelta, int fingerId) {
		return true;
	}
	
	public override bool processDeactivated (Vector2 pos, int fingerId) {
		return true;
	}
	
	public override bool processReleased (Vector2 pos, int fingerId) {
		if (btnHandler != null) {
			// The handler runs before the variable is cycled, so it sees the value from before
			// this release.
			btnHandler.onEvent(this);
		}
		
		GameVarMgr.cycleOptionVar(gameVarKey);	
		
		return true;
	}
}
