/*
 * One-step tutorial aimed at the BtnInventory element, with its highlight offset (0.035, 0.12)
 * from the button's relative position. Nothing is built when GameMgr.instance is null.
 */
using UnityEngine;

public class TutorialInventory : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStep step = null;
		
		SimpleGUIElement btnInventory = GameObject.Find("BtnInventory").GetComponent<SimpleGUIElement>();
		
		step = new TutorialStepShowGuiElement("BtnInventory", "Tap the backpack to view your inventory and stats.", btnInventory);
	
		step.setHilightInfo(btnInventory.relPos + new Vector2(0.035f, 0.12f));
		
		listSteps.Add(step);
	}
	
	protected override void onStartTutorial()
	{
	}
}
