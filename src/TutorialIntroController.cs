/*
 * Controller introduction with a single step showing the controller mappings. On start it hides
 * every GUI element except those tagged GuiControllerMappings and stops the player's movement.
 */
using UnityEngine;

public class TutorialIntroController : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStep step = null;
		// just show the controls
		step = new TutorialStepViewControllerMappings("Movement", "Touch and swipe the lower left side of the screen to move forward, backward, left, and right.");
		
		listSteps.Add(step);
	}
	
	protected override void onStartTutorial()
	{
		SimpleGUI.instance.showOnlyElementsWithTag("GuiControllerMappings");
		
		GameActorPlayer.instance.stopMovement();
	}
}
