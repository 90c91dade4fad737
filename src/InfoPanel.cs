/*
 * Shows a titled info text on the GuiInfo-tagged elements with an optional OK button, and pressing
 * that button hides them again. It can also place a highlight quad that flashes between white and
 * red. instance is set in Start.
 */
using System.Runtime.CompilerServices;
using System.Collections;
using UnityEngine;

public class InfoPanel : SimpleEventHandler {
	public static InfoPanel instance;
	public SimpleText txt;
	public SimpleGUIElement elemTitle;
	public SimpleQuad hilightQuad;
	public SimpleGUIElement elemBtnOK;
	
	 void Start () {
		instance = this;
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "OK") {
			hideInfoMessage();
		}
		
	}
	
	public void showInfoMessage (string title, string s) {
		showInfoMessage(title, s, true);
	}
	
	public void showInfoMessage (string title, string s, bool showOK) {	
		elemTitle.setLabelText(title);
		txt.setText(s);
		SimpleGUI.instance.showElementsWithTag("GuiInfo");
		
		if (showOK) {
			elemBtnOK.show(false);
		}
	}
	
	public void hideInfoMessage() {
		//Only run this hide function if needed
		if (txt.isEnabled) {
			SimpleGUI.instance.hideElementsWithTag("GuiInfo");
		}
		
		elemBtnOK.hide(false);
	}
	
	public bool isShown () {
		if (txt.isEnabled) {
			return true;
		}
		
		return false;
	}
	
	public void showHilight(Vector2 relPos, bool flash) {
		hilightQuad.setPositionGuiRelative(relPos);
		
		if (flash)
		{
			print ("*********running coroutine do Flash");
			StartCoroutine("doFlash");
		}
		
	}
	
	public void hideHilight() {
		hilightQuad.setPositionGuiRelative(new Vector2(-1, -1));
	}
	
	/// <summary>
	/// Waits one second, then sets a new color every frame until the quad is disabled.
	/// </summary>
	protected IEnumerator doFlash() {
		yield return new WaitForSeconds(1);
		print ("***********running doFlash");
		var done = false;
		
		while (!done) {
			if (!hilightQuad.isEnabled) {
				print ("flash is done, hilight is not enabled");
				done = true;
				yield return null;
			}
			else {
				// PingPong on real time goes from 0 to 1 and back every two seconds, so the color
				// cycles from white to red and back.
				hilightQuad.setColor(Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.realtimeSinceStartup, 1.0f)));
				hilightQuad.updateMesh();
				yield return null;
			}
		}
	}
}
