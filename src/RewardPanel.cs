/*
 * Shows and hides a reward message panel: it fills in the title and text, then shows every GUI
 * element tagged for rewards, and an OK event hides the panel again.
 */
using UnityEngine;

public class RewardPanel : SimpleEventHandler {


	public static RewardPanel instance;
	
	public SimpleText txt;
	public SimpleGUIElement elemTitle;
	public SimpleObject rewardObject;
	public SimpleGUIElement elemBtnOK;		// the OK button
	
	void Start () {
		instance = this;
	}
	
	public override void onEvent(SimpleGUIElement elem){
		if (elem.elemData1 == "OK") {
			hideRewardMessage();
		}
	}
	
	public void showRewardMessage(string title, string s){
		showRewardMessage(title, s, false);
	}
	
	public void showRewardMessage(string title, string s, bool showOK){
		elemTitle.setLabelText(title);
		txt.setText(s);
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_REWARD);
		if (showOK) {
			elemBtnOK.show(false);
		}
	}
	
	/// <summary>
	/// The tagged group is hidden only while the text is enabled, but the OK button is hidden
	/// either way.
	/// </summary>
	public void hideRewardMessage(){
		if (txt.isEnabled == true) {
			SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_REWARD);
		}
		
		elemBtnOK.hide(false);
	}
	
	public bool isShown(){
		if (txt.isEnabled == true) {
			return true;
		}
		
		return false;
	}

}
