/*
 * Toggle button whose checked state can be backed by a game variable and is drawn by switching the
 * quad's UV origin between uvLL and uvCheck. A release flips the state, stores it, redraws the
 * quad and notifies the handler.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleCheckButton")]
public class SimpleCheckButton : SimpleButton {

	public GameObject objHandler;
	
	public Vector2 uvCheck;
	public bool isChecked;
	public string gameVarKey;
	
	private bool isValidGameVar;
	private SimpleEventHandler btnHandler;
	
	/// <summary>
	/// Runs only once; the handler comes from objHandler if it is set, otherwise from this
	/// GameObject, and a valid game variable overrides the serialized isChecked before the first
	/// redraw.
	/// </summary>
	public override void init(){
		if (initialized) {
			return;
		}

		base.init();		

				
		if (objHandler != null) {
			btnHandler = (SimpleEventHandler)objHandler.GetComponent(typeof(SimpleEventHandler));
		}
		else {
			btnHandler = (SimpleEventHandler)this.gameObject.GetComponent(typeof(SimpleEventHandler));
		}
		
		if (btnHandler == null) {
			print ("Warning: Button handler is null for Button: " + gameObject.name);
		}

		SimpleGUI.instance.addElement(this, true);

		isValidGameVar = GameVarMgr.isValidGameVar(gameVarKey);
		if (isValidGameVar) {
			isChecked = GameVarMgr.getBool(gameVarKey);
		}
		
		updateCheck();
	}
	
		
	public void setChecked(bool b){
		isChecked = b;
		if (isValidGameVar) {
			GameVarMgr.setBool(gameVarKey, isChecked);
		}
		updateCheck();
	}

	public void updateCheck(){

		if (!isChecked){
			updateUVs(uvLL, uvLL+uvSize);
	 	}
		else {
			updateUVs(uvCheck, uvCheck+uvSize);
		}

		updateMesh();
	}
	
	
	/// <summary>
	/// Press and drag are accepted without any change, so toggling happens only on release.
	/// </summary>
	public override bool processActivated(Vector2 pos, int fingerId){
		return true;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
		return true;
	}
	
	// when pointer is no longer down
	public override bool processDeactivated(Vector2 pos, int fingerId){
		return true;		
	}
	
	public override bool processReleased(Vector2 pos, int fingerId){
		isChecked = !isChecked;
		if (isValidGameVar) {
			GameVarMgr.setBool(gameVarKey, isChecked);
		}
		updateCheck();

		if (btnHandler != null) {
			btnHandler.onEvent(this);
		}
		
		return true;	
	}

}
