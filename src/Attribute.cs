/*
 * Defines character attributes. A static table maps each AttributeId to an AttInfo with its
 * display name, description, percentage flag and progress step per use. An Attribute holds a base
 * value and a fractional progress. earnProgress adds one step per use and raises the base by one
 * when progress reaches 1, unless the base is at the cap that MyGameMgr.getMaxSkillLevel gives for
 * the player's level. getValue adds AttributeModifier contributions on top of the base. AttEffect
 * pairs an id with an amount and formats the pair as text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AttEffect{
	public Attribute.AttributeId attId;
	public float amount;
	public bool isFixed;
	
	public AttEffect(Attribute.AttributeId attId, float amount){
		this.attId = attId;
		this.amount = amount;
	}
	/// <summary>
	/// Takes the name from the static table. The amount is truncated toward zero, so 2.7 shows "+2"
	/// and -1.5 shows "-1". Zero takes the second branch.
	/// </summary>
	public override string ToString ()
	{
		if(amount > 0){
			return Attribute.attInfo[attId].name + " +" + ((int)amount);
		}
		return Attribute.attInfo[attId].name + " " + ((int)amount);
	}
}

public class AttInfo{
	public string name;
	public string desc;
	public float progressStep;
	public bool isPercentage;
	/// <summary>
	/// The constructor always overwrites this default.
	/// </summary>
	public int numUsesToLevel = 20;
	public AttInfo(string name, string desc, int numUsesToLevel){
		this.name = name;
		this.desc = desc;
		this.numUsesToLevel = numUsesToLevel;
		progressStep = calcProgressStepByNumUses(this.numUsesToLevel);
	}
	/// <summary>
	/// Example: 4 uses give a step of 0.25, so four uses at full factor fill the progress. A value
	/// of 0 or less gives a step of 0, so progress never grows through use.
	/// </summary>
	protected float calcProgressStepByNumUses(int numUsesToLevel){
		if(numUsesToLevel < 1){
			return 0;
		}
		return 1f / numUsesToLevel;
	}
	/// <summary>
	/// Returns this so the call can be chained onto the constructor in the table below.
	/// </summary>
	public AttInfo setIsPercentage(bool b){
		isPercentage = b;
		return this;
	}
}

public class Attribute{
	public enum AttributeId{
		STRENGTH,
		AGILITY,
		ENDURANCE,
		INTELLECT,
		SPIRIT,
		MELEE,
		PISTOL,
		EXPLOSIVES,
		AUTO_RIFLE,
		BALLISTICS,
		SCOPE_RIFLE,
		TECHNOLOGY,
		HACKING,
		DEFEND,
		THROWN,
		PICK_LOCK,
		SPEECH,
		STEALTH,
		NATURAL,
		CRITICAL_CHANCE,
		MELEE_DAMAGE_BONUS,
		RANGE_DAMAGE_BONUS,
		RECHARGE_BONUS,
		ENERGY_BONUS,
		KNOCKDOWN_RESIST,
		JUMP_BONUS,
		MOVE_SPEED_BONUS,
		BLOCK_BONUS,
		DEFEND_BONUS,
		GOLD_BONUS,
		XP_BONUS,
		HEALTH_REGEN_BONUS,
		MANA_REGEN_BONUS,
		RIDE_SPEED_BONUS,
		FALL_DAMAGE_RESIST,
		POISON_RESIST,
		STEALTH_MOVE,
		STEALTH_ATTACK,
		STEALTH_ACTION,
		LAST
	}
	/// <summary>
	/// These counts are shared by several table entries. As static field initializers, they run
	/// before the static constructor body reads them.
	/// </summary>
	protected static int meleeProgressUses = 4;
	protected static int rangeProgressUses = 3;
	protected static int otherProgressUses = 3;
	protected static int defendProgressUses = 1;
	protected static int lockpickProgressUses = 1;

	
	
	
	/// <summary>
	/// Filled once by the static constructor. Every id except LAST has an entry, and attInfo[id]
	/// throws for an id without one.
	/// </summary>
	public static Dictionary<AttributeId, AttInfo> attInfo = new Dictionary<AttributeId, AttInfo>();
	static Attribute(){
		// Entries with 0 uses get a step of 0, so they change only through setBase, modifyBase or
		// increment.
		attInfo.Add(AttributeId.STRENGTH, 					new AttInfo("Strength", 			"Strength increases your melee damage and the amount of weight you can carry.", 0));
		attInfo.Add(AttributeId.AGILITY, 					new AttInfo("Agility", 				"Agility increases your ranged weapon damage.", 0));
		attInfo.Add(AttributeId.ENDURANCE, 					new AttInfo("Endurance", 			"Endurance increases your maximum health.", 0));
		attInfo.Add(AttributeId.INTELLECT, 					new AttInfo("Intellect", 			"Intellect increases your maximum energy.", 0));
		attInfo.Add(AttributeId.SPIRIT, 					new AttInfo("Spirit", 				"Spirit", 0));
		attInfo.Add(AttributeId.MELEE, 						new AttInfo("Melee", 				"Melee", meleeProgressUses));
		attInfo.Add(AttributeId.PISTOL, 					new AttInfo("Pistol", 				"Pistol", 5));
		attInfo.Add(AttributeId.AUTO_RIFLE, 				new AttInfo("Automatic Rifle", 		"Automatic Rifle", 12));
		attInfo.Add(AttributeId.BALLISTICS, 				new AttInfo("Ballistics", 			"Ballistics", 3));
		attInfo.Add(AttributeId.SCOPE_RIFLE, 				new AttInfo("Scope Rifle", 			"Scope Rifle", 3));
		attInfo.Add(AttributeId.EXPLOSIVES, 				new AttInfo("Explosives", 			"Explosives", 2));
		attInfo.Add(AttributeId.TECHNOLOGY, 				new AttInfo("Technology", 			"Technology", rangeProgressUses));
		attInfo.Add(AttributeId.HACKING, 					new AttInfo("Hacking", 				"Hacking", rangeProgressUses));
		attInfo.Add(AttributeId.DEFEND, 					new AttInfo("Defend", 				"Defend", defendProgressUses));
		attInfo.Add(AttributeId.THROWN, 					new AttInfo("Thrown", 				"Thrown", rangeProgressUses));
		attInfo.Add(AttributeId.PICK_LOCK, 					new AttInfo("Pick Lock", 			"Pick Lock", lockpickProgressUses));
		attInfo.Add(AttributeId.SPEECH, 					new AttInfo("Speech", 				"Speech", otherProgressUses));
		attInfo.Add(AttributeId.STEALTH, 					new AttInfo("Stealth", 				"Stealth", otherProgressUses));
		attInfo.Add(AttributeId.NATURAL, 					new AttInfo("Natural", 				"Natural", 0));
		attInfo.Add(AttributeId.CRITICAL_CHANCE, 			new AttInfo("Critical Chance", 		"Critical Chance", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.MELEE_DAMAGE_BONUS, 		new AttInfo("Melee Damage Bonus", 	"Melee Damage Bonus", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.RANGE_DAMAGE_BONUS, 		new AttInfo("Range Damage Bonus", 	"Range Damage Bonus", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.ENERGY_BONUS, 				new AttInfo("Energy Bonus", 		"Energy Bonus", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.RECHARGE_BONUS, 			new AttInfo("Recharge Bonus", 		"Recharge Bonus", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.KNOCKDOWN_RESIST, 			new AttInfo("Knockdown Resist", 	"Knockdown Resist", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.JUMP_BONUS, 				new AttInfo("Jump", 				"Jump", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.MOVE_SPEED_BONUS, 			new AttInfo("Move Speed", 			"Move Speed", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.BLOCK_BONUS, 				new AttInfo("Block Bonus", 			"Block Bonus", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.DEFEND_BONUS, 				new AttInfo("Defend Bonus", 		"Defend Bonus", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.GOLD_BONUS, 				new AttInfo("Gold Bonus", 			"Gold Bonus", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.XP_BONUS,	 				new AttInfo("XP Bonus", 			"XP Bonus", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.HEALTH_REGEN_BONUS, 		new AttInfo("Health Regeneration", 	"Health Regeneration", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.MANA_REGEN_BONUS, 			new AttInfo("Energy Regeneration", 	"Energy Regeneration", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.RIDE_SPEED_BONUS, 			new AttInfo("Ride Speed", 			"Ride Speed", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.FALL_DAMAGE_RESIST, 		new AttInfo("Fall Damage Resist", 	"Fall Damage Resist", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.POISON_RESIST, 				new AttInfo("Poison Resist", 		"Poison Resist", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.STEALTH_MOVE, 				new AttInfo("Stealth Move", 		"Stealth Move", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.STEALTH_ATTACK, 			new AttInfo("Stealth Attack", 		"Stealth Attack", 0).setIsPercentage(true));
		attInfo.Add(AttributeId.STEALTH_ACTION, 			new AttInfo("Stealth Action", 		"Stealth Action", 0).setIsPercentage(true));
	}
	
	/// <summary>
	/// Compares the string by exact, case-sensitive name against every enum value, including LAST.
	/// An unmatched string falls back to STRENGTH, which looks the same as a real "STRENGTH" match.
	/// </summary>
	public static AttributeId convertAttributeId(string s){
		for(AttributeId id = AttributeId.STRENGTH; id <= AttributeId.LAST; id++){
			if(s == id.ToString()){
				return id;
			}
		}
		return AttributeId.STRENGTH;
	}
	
	
	
	
	
	
	
	
	
	
	public AttributeId attId;
	protected float baseVal;
	
	
	public Attribute(AttributeId attId, float baseVal){
		this.attId = attId;
		this.baseVal = baseVal;
	}
	
	/// <summary>
	/// A null list returns the base unchanged, and an empty list gives the same result through the
	/// loop.
	/// </summary>
	public float getValue(List<AttributeModifier> modifiers){
		if(modifiers != null){
			float sum = baseVal;
			foreach(AttributeModifier am in modifiers){
				sum += am.getModifyValue(attId);
			}
			return sum;
		}
		return baseVal;
	}
	public float getBaseValue(){
		return baseVal;
	}
	public void setBase(float val){
		baseVal = val;
	}
	public void modifyBase(float valDelta){
		baseVal += valDelta;
	}
	
	
	public float getProgress(){
		return progressValue;
	}
	public void setProgress(float p){
		progressValue = p;
	}
	
	/// <summary>
	/// Raises the base by exactly one unless it is at the cap. setBase and modifyBase skip this
	/// check.
	/// </summary>
	public bool increment(){
		if(isMaxValue()){
			return false;
		}
		baseVal++;
		return true;
	}
	
	public bool earnProgress(){
		return earnProgress(1f);
	}
	/// <summary>
	/// Example for MELEE, whose step is 0.25: at factor 1, progress goes 0.25, 0.5, 0.75, and the
	/// fourth call increments the base and returns true. Any amount above 1 is dropped when
	/// progress resets to 0. A factor of 2 at 0.75 therefore still gives just one level.
	/// </summary>
	public bool earnProgress(float progressFactor){
		if(isMaxValue()){
			return false;
		}
		progressValue += progressFactor * attInfo[attId].progressStep;
		if(progressValue >= 1){
			increment();
			progressValue = 0;
			return true;
		}
		else{
			return false;
		}
	}
	
	/// <summary>
	/// The cap comes from GameActorPlayer.instance.level, whichever actor owns this attribute, and
	/// it is read again on every call.
	/// </summary>
	public bool isMaxValue(){
		if(baseVal >= MyGameMgr.getMaxSkillLevel(GameActorPlayer.instance.level)){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The fraction toward the next level. earnProgress keeps it below 1, while setProgress can
	/// store any value.
	/// </summary>
	protected float progressValue;
}
