/*
 * Two steps present the health and energy bars, each listing the GUI elements it shows and a
 * highlight point on its own side of the screen. While the tutorial runs, time is slowed to 0.4
 * and both status bars are force-reset. When it ends, time returns to normal and the elements
 * tagged for the game GUI are shown again.
 */
using UnityEngine;

public class TutorialHealthAndEnergy : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		
		TutorialStepShowGuiElements tStepHealth = new TutorialStepShowGuiElements("Health", "The red bar shows your current health status. If your health reaches zero, you die.");
		// Each named object must exist in the scene. If one is missing, GetComponent is called on
		// null and Start throws before the step is added.
		tStepHealth.addElement(GameObject.Find("BtnInventory").GetComponent<SimpleGUIElement>());
		tStepHealth.addElement(GameObject.Find("StatusBarHealth").GetComponent<SimpleGUIElement>());
		tStepHealth.addElement(GameObject.Find("StatusHealth").GetComponent<SimpleGUIElement>());
		tStepHealth.setHilightInfo(new  Vector2(0.2f, 0.15f));
		listSteps.Add(tStepHealth);
		
	
		TutorialStepShowGuiElements tStepEnergy = new TutorialStepShowGuiElements("Energy", "The blue bar shows your current energy status. If your energy is depleted, you cannot attack or use magic until it restores.");
		tStepEnergy.addElement(GameObject.Find("StatusBarMana").GetComponent<SimpleGUIElement>());
		tStepEnergy.addElement(GameObject.Find("StatusMana").GetComponent<SimpleGUIElement>());
		tStepEnergy.setHilightInfo(new  Vector2(0.8f, 0.15f));
		listSteps.Add(tStepEnergy);
	}
	
	protected override void onStartTutorial()
	{
		Time.timeScale = 0.4f;
		
		GameObject obj = GameObject.Find("StatusHealth");
		StatusBar bar = obj.GetComponent<StatusBar>();
		bar.forceReset();
		
		obj = GameObject.Find("StatusMana");
		bar = obj.GetComponent<StatusBar>();
		bar.forceReset();
	}
	
	protected override void onEndTutorial()
	{
		Time.timeScale = 1.0f;
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
	}
}
