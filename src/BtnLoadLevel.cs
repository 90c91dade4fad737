/*
 * Loads the scene named levelName once delayTime has passed, counting SimpleGUI's timeDeltaReal
 * once per frame.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("SimpleGUI/BtnLoadLevel")]
public class BtnLoadLevel : SimpleEventHandler {
	public string levelName;
	public float delayTime = 1f;
	
	protected AsyncOperation op;	//for async scene ops
	protected bool hasFired;
	
	void Awake () {
		hasFired = false;
	}
		
	public override void onEvent(SimpleGUIElement elem) {
		print ("on envent btnLoadLevel");
		// hasFired is never reset, so only the first event starts a load and later events are
		// ignored.
		if (hasFired) {
			return;
		}
		
		hasFired = true;
		StartCoroutine(waitForGuiTime(delayTime));	
	}

	public IEnumerator waitForGuiTime(float t) {
		var timeElapsed = 0f;
		
		// Example: with t = 1 and 0.25 per frame, the loop yields four frames before onFire.
		while (timeElapsed < t) {
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			yield return null;
		}
		
		onFire();
	}
	
	public void onFire () {
		Application.LoadLevel(levelName);
	}
	
	public IEnumerator waitForLoad () {

		while (!op.isDone) {
			print ("Progress: " + op.progress);
			yield return null;
		}
		
		print ("load level done");
	}
}
