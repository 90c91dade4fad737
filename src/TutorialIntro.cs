/*
 * Builds the touch introduction: five steps covering the movement stick, the swipe-to-look area,
 * and the special, jump and camera mode buttons. One step variable is reused, and each new step is
 * created, given a highlight position and added. Nothing is built when GameMgr.instance is null.
 */
using UnityEngine;

public class TutorialIntro : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStep step = null;
		
		step = new TutorialStepShowGuiElement("Movement", "Touch and swipe the lower left side of the screen to move forward, backward, left, and right.", GameActorPlayer.instance.getVirtualStick());
	
		// The stick and look area use fixed screen-relative points, while the buttons offset from
		// their own relPos.
		step.setHilightInfo(new Vector2(0.2f, 0.75f));
		
		listSteps.Add(step);
		
		step = new TutorialStepShowGuiElement("SwipeToLook", "Touch and swipe the view area to look around.", GameActorPlayer.instance.getSwipeLook());
	
		step.setHilightInfo(new Vector2(0.75f, 0.50f));
		
		listSteps.Add(step);
		
		step = new TutorialStepShowGuiElement("Special", "Touch the Special button to use your Special Ability.", GameActorPlayer.instance.specialButton);
		step.setHilightInfo(GameActorPlayer.instance.specialButton.relPos + new Vector2(0.0f, 0.1f));
		listSteps.Add(step);
		
		step = new TutorialStepShowGuiElement("Jumping", "Tap the Jump button to jump. Tap the Jump button while moving right or left to Dodge.", GameActorPlayer.instance.jumpButton);
		step.setHilightInfo(GameActorPlayer.instance.jumpButton.relPos + new Vector2(0.0f, 0.1f));
		listSteps.Add(step);
		
		
		SimpleGUIElement btnViewStyle = GameObject.Find("BtnCameraMode").GetComponent<SimpleGUIElement>();

		step = new TutorialStepShowGuiElement("ViewStyle", "Tap the Camera Mode button to switch your point of view.", btnViewStyle);
		// The camera mode button also gets a 0.035 shift in x besides 0.15 in y.
		step.setHilightInfo(btnViewStyle.relPos + new Vector2(0.035f, 0.15f));
		listSteps.Add(step);
	}
	
	protected override void onStartTutorial()
	{
	}
}
