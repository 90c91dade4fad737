/*
 * Defines an attack step and a touch combat tutorial of four highlighted steps: firing, weapon
 * energy, switching weapons and recharging with a power cell. The attack step draws sheathed
 * weapons and completes 0.2 seconds after the player first enters GUN_SHOOT. Nothing is built when
 * GameMgr.instance is null.
 */
using UnityEngine;

public class TutorialStepShowAttack : TutorialStepShowGuiElement
{
	protected bool hasAttacked;
	protected float timeFinished;
	
	public TutorialStepShowAttack(string id, string txt, SimpleGUIElement elem) : base(id, txt, elem)
	{
	}
	
	public override void preInit()
	{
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
	}
	
	public override void onUpdate()
	{
		// hasAttacked latches the first shot, so continued firing doesn't keep moving the
		// deadline.
		if(GameActorPlayer.instance.combatState == GameActor.CombatState.GUN_SHOOT && !hasAttacked)
		{
			hasAttacked = true;
			timeFinished = Time.time + 0.2f;
		}
		
	}
	
	public override bool isComplete()
	{
		// The hasAttacked check is needed because timeFinished starts at 0, and Time.time >
		// timeFinished alone would be true at once.
		if(hasAttacked && Time.time > timeFinished)
		{
			return true;
		}
		
		return false;
	}
	
	public override void onComplete()
	{
	}
}


public class TutorialCombat : Tutorial
{
	// Use this for initialization
	void Start () 
	{	
		if(GameMgr.instance == null)
		{
			return;
		}
		
		TutorialStepShowGuiElements stepCrosshair = null;
		
		stepCrosshair = new TutorialStepShowGuiElements("Combat", "Tap the attack button to fire your equipped weapon.");
		
		// The highlight sits 0.1 further in y than the attack button's relative position; for
		// example, a button at (0.85, 0.7) gives (0.85, 0.8).
		stepCrosshair.setHilightInfo(GameActorPlayer.instance.attackButton.relPos + new Vector2(0.0f, 0.1f));
		
		listSteps.Add(stepCrosshair);
		
		TutorialStepShowGuiElements tStepUIEnergy = new TutorialStepShowGuiElements("Weapon Status", "View your weapon's energy level.");
		// The energy, switch and recharge steps all share this same highlight point.
		tStepUIEnergy.setHilightInfo(new  Vector2(0.8f, 0.18f));
		listSteps.Add(tStepUIEnergy);
	
		TutorialStepShowGuiElements tStepUISwitch = new TutorialStepShowGuiElements("Switch Weapon", "Swipe left or right to cycle through your Linked weapons.");
		tStepUISwitch.setHilightInfo(new Vector2(0.8f, 0.18f));
		listSteps.Add(tStepUISwitch);
	
		TutorialStepShowGuiElements tStepUIPowerCell = new TutorialStepShowGuiElements("Recharge", "Tap to use a Power Cell and recharge your weapon.");
		tStepUIPowerCell.setHilightInfo(new Vector2(0.8f, 0.18f));
		listSteps.Add(tStepUIPowerCell);
	}
	
	protected override void onStartTutorial()
	{
	}
}
