/*
 * Profession data: a shared static table of professions, each with a description and per-attribute
 * bonuses. Bonuses are added to the player's base attributes when applied.
 */
using System.Collections.Generic;

public class ProfessionInfo {
	private static bool hasLoadedProfessions = false;
	public static string[] PROFESSIONS = new string[] {"Knight", "Axeman", "Scout", "War Mage"};
	public static Dictionary<string, ProfessionInfo> professions 
		= new Dictionary<string, ProfessionInfo>();

	public string professionId;	
	public string desc;
	public Dictionary<Attribute.AttributeId, float>  attBonus = new Dictionary<Attribute.AttributeId, float>();
	
	public ProfessionInfo(string id, string desc) {
		this.professionId = id;
		this.desc = desc;
	}

	/// <summary>
	/// The static flag makes repeat calls no-ops, which matters because Dictionary.Add would throw
	/// on the second "Knight". Only Knight is registered here, with +15 melee.
	/// </summary>
	public static void loadProfessionInfo() {
		if(hasLoadedProfessions) {
			return;
		}
		hasLoadedProfessions = true;

		ProfessionInfo profInfo;
		profInfo = new ProfessionInfo("Knight", "The Knight is skilled with bladed weapons and close combat.");
		profInfo.attBonus.Add(Attribute.AttributeId.MELEE, 15);
		professions.Add(profInfo.professionId, profInfo);
	}

	/// <summary>
	/// Each call adds the bonuses again, so applying twice doubles them. GameActorPlayer.instance
	/// must exist.
	/// </summary>
	public void applyBonuses(){
		foreach(KeyValuePair<Attribute.AttributeId,float> entry in attBonus) {
			GameActorPlayer.instance.attMgr.getAttribute(entry.Key).modifyBase(entry.Value);
		}
	}

}
