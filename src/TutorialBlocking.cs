/*
 * Defines a blocking step, and a tutorial holding only that step, aimed at the attack button.
 * While the step runs, time is slowed to 0.3 and sheathed weapons are drawn. The step finishes
 * five seconds after starting, or 0.8 seconds after the player first enters BLOCK or PARRY,
 * whichever comes first, and then normal speed returns.
 */
using UnityEngine;

public class TutorialStepBlocking : TutorialStepShowGuiElement
{
	protected bool hasBlocked;
	protected float timeFinished;
	
	public TutorialStepBlocking(string id, string txt, SimpleGUIElement elem) : base(id, txt, elem)
	{
	}
	
	public override void preInit()
	{
		Time.timeScale = 0.3f;
		elem.show(false);
	}
	public override void onInit()
	{
		InfoPanel.instance.showInfoMessage("Tutorial", msg, false);
		
		updateHilight();

		if(GameActorPlayer.instance.sheathedWeapons)
		{
			GameActorPlayer.instance.unsheatheWeapons();
		}
		
		// Time.time runs at the reduced scale, so at 0.3 this five-second limit lasts about 16.7
		// real seconds.
		timeFinished = Time.time + 5.0f;
		hasBlocked = false;
	}
	
	public override void onUpdate()
	{
		if(GameActorPlayer.instance.combatState == GameActor.CombatState.BLOCK || GameActorPlayer.instance.combatState == GameActor.CombatState.PARRY)
		{
			if(!hasBlocked)
			{
				hasBlocked = true;
				
				// Only the first block moves the deadline; holding or repeating the block never
				// pushes it further back.
				timeFinished = Time.time + 0.8f;
			}
		}
		
	}
	
	public override bool isComplete()
	{
		if(Time.time > timeFinished)
		{
			return true;
		}
		
		return false;
	}
	
	public override void onComplete()
	{
		Time.timeScale = 1.0f;
	}
}


public class TutorialBlocking : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStep step = null;
		
		step = new TutorialStepBlocking("Blocking", "Tap the attack button to attack.  Tap and hold down the attack button to block.", GameActorPlayer.instance.attackButton);
	
		step.setHilightInfo(GameActorPlayer.instance.attackButton.relPos + new Vector2(0.0f, 0.1f));
		
		listSteps.Add(step);
	}
	
	protected override void onStartTutorial()
	{
		Debug.Log("starting blocking tutorial");
	}
}
