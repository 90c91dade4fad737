/*
 * One-step stealth tutorial that reuses the camera mode button as its target. It gives the same
 * (0.035, 0.15) highlight offset that the intro tutorial uses for that button. Nothing is built
 * when GameMgr.instance is null.
 */
using UnityEngine;

public class TutorialStealth : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStep step = null;
		
		SimpleGUIElement btnViewStyle = GameObject.Find("BtnCameraMode").GetComponent<SimpleGUIElement>();
		
		step = new TutorialStepShowGuiElement("Stealth", "You can use your stealth skill to approach enemies unseen, or attempt to steal items undetected. Tap and hold the camera view button to use stealth.", btnViewStyle);
	
		step.setHilightInfo(btnViewStyle.relPos + new Vector2(0.035f, 0.15f));
		
		listSteps.Add(step);
	}
	
	protected override void onStartTutorial()
	{
	}
}
