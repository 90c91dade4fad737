/*
 * Plays a list of timed messages: showCommMessage sets the title and portrait, then a coroutine
 * shows the GuiCommMessage elements and displays each entry's text, plays its clip and waits its
 * duration. The run ends when the list runs out or the player dies; it then hides the elements and
 * grants an achievement keyed on the id. The OK button calls hideCommMessage, which stops the run
 * early and grants the same achievement. instance is set in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One message step: its text, an optional clip, and how many seconds it stays before the next
/// step.
/// </summary>
[System.Serializable]
public class CommMessageInfo {
	public string txt;
	public AudioClip clip;
	public float duration;
	
	public CommMessageInfo(string txt, AudioClip clip, float duration) {
		this.txt = txt;
		this.clip = clip;
		this.duration = duration;
	}
}

public class CommMessagePanel : SimpleEventHandler {
	public static CommMessagePanel instance;
	public SimpleText txt;
	public SimpleText elemTitle;
	public SimpleQuad quadPortrait;
	public SimpleGUIElement elemBtnOK;
	protected string commId;
	
	void Start () {
		instance = this;
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "OK") {
			hideCommMessage();
		}
	}
	public void showCommMessage (string id, Texture texPortrait, string title, List<CommMessageInfo> listInfo) {	
		
		elemTitle.setText(title);
		quadPortrait.GetComponent<Renderer>().material.mainTexture = texPortrait;
		commId = id;
		StartCoroutine(runCommMessage(id, listInfo));

	}
	protected IEnumerator runCommMessage(string id, List<CommMessageInfo> listInfo) {	
		
		var done = false;
		var index = 0;
		
		while (!done) {
			
			// This runs on every pass, so the tagged elements are shown again before each entry
			// and once more before the loop exits.
			SimpleGUI.instance.showElementsWithTag("GuiCommMessage");
			
			// With an empty list the loop exits at once, yet the elements are still shown, hidden
			// and the achievement granted.
			if (index >= listInfo.Count) {
				done = true;
			} else if (GameActorPlayer.instance.isDead()) {	//game over?
				done = true;
			} else {
				var info = listInfo[index];
				txt.setText(info.txt);
				
				//play sound, if defined
				if (info.clip != null) {
					gameObject.GetComponent<AudioSource>().clip = info.clip;
					gameObject.GetComponent<AudioSource>().Play();
				}
				
				++index;
				
				yield return new WaitForSeconds(info.duration);
			}
		}
		
		SimpleGUI.instance.hideElementsWithTag("GuiCommMessage");
		
		//achievement
		if (Util.isValid(id)) {
			GameActorPlayer.instance.achievementMgr.ensureAchievement("CommMsg_" + id);
		}
	}
	
	public void hideCommMessage() {
		StopAllCoroutines();
		
		//achievement, as when the message runs to its end
		if (Util.isValid(commId)) {
			GameActorPlayer.instance.achievementMgr.ensureAchievement("CommMsg_" + commId);
		}
		
		//Only run this hide function if needed
		if (txt.isEnabled) {
			SimpleGUI.instance.hideElementsWithTag("GuiCommMessage");
		}
		
		elemBtnOK.hide(false);
	}
	
	public bool isShown () {
		if (txt.isEnabled) {
			return true;
		}
		
		return false;
	}
}
