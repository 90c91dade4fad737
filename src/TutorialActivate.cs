/*
 * Builds a one-step tutorial on interacting with highlighted objects. The wording is for a
 * controller or for touch, chosen by InputHandler.hasController. Nothing is built when
 * GameMgr.instance is null.
 */
using UnityEngine;

public class TutorialActivate : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStepShowGuiElements stepCrosshair = null;
		
		if(InputHandler.hasController)
		{
			stepCrosshair = new TutorialStepShowGuiElements("Activate", "Press the Activate button on a hilighted object to interact with it.");
		}
		else
		{
			stepCrosshair = new TutorialStepShowGuiElements("Activate", "Tap on a hilighted object to interact with it.");
		}
		
		listSteps.Add(stepCrosshair);
	}
	
	protected override void onStartTutorial()
	{
	}
}
