/*
 * Controller version of the combat tutorial: the same four steps, with button, bumper and D-pad
 * wording. Unlike the touch version, the firing step gets no highlight position. The energy,
 * switch and recharge steps all highlight (0.8, 0.18). Nothing is built when GameMgr.instance is
 * null.
 */
using UnityEngine;

public class TutorialCombatController : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStepShowGuiElements stepCrosshair = null;
		
		stepCrosshair = new TutorialStepShowGuiElements("Combat", "Press the attack button to fire your equipped weapon.");
		
		listSteps.Add(stepCrosshair);
		
		TutorialStepShowGuiElements tStepUIEnergy = new TutorialStepShowGuiElements("Weapon Status", "View your weapon's energy level.");
		tStepUIEnergy.setHilightInfo(new  Vector2(0.8f, 0.18f));
		listSteps.Add(tStepUIEnergy);
	
		TutorialStepShowGuiElements tStepUISwitch = new TutorialStepShowGuiElements("Switch Weapon", "Used the D-Pad to cycle through your Linked weapons.");
		tStepUISwitch.setHilightInfo(new Vector2(0.8f, 0.18f));
		listSteps.Add(tStepUISwitch);
	
		TutorialStepShowGuiElements tStepUIPowerCell = new TutorialStepShowGuiElements("Recharge", "Press the Left Bumper button to use a Power Cell and recharge your weapon.");
		tStepUIPowerCell.setHilightInfo(new Vector2(0.8f, 0.18f));
		listSteps.Add(tStepUIPowerCell);
	}
	
	protected override void onStartTutorial()
	{
	}
}
