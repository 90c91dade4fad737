/*
 * One-step tutorial aimed at the CompassButton element, with its highlight offset 0.04 in y from
 * its relative position. Start throws if the scene lacks that object.
 */
using UnityEngine;

public class TutorialMap : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStep step = null;
		
		SimpleGUIElement btnMap = GameObject.Find("CompassButton").GetComponent<SimpleGUIElement>();
		
		step = new TutorialStepShowGuiElement("LocalMap", "Tap the compass to show the local map overlay. Tap again to hide it.", btnMap);
			
		step.setHilightInfo(btnMap.relPos + new Vector2(0.0f, 0.04f));
		
		listSteps.Add(step);
	}
	
	protected override void onStartTutorial()
	{
	}
}
