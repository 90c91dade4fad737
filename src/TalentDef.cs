/*
 * Describes a talent: id and name, up to three tags for grouping, and its levels in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalentDef {
	public string id;
	public string name;
	public string talentTag;
	public string talentTag2;
	public string talentTag3;
	// h4x to make watch stats work for character stats corresponding to talents
	public TalentDef parentTalentDef;
	
	public List<TalentLevel> talentLevels = new List<TalentLevel>();
	
	public TalentDef(string id, string name, string talentTag) {
		this.id = id;
		this.name = name;
		this.talentTag = talentTag;
	}
	
	public int getIconId() {
		return 8;
	}
	
	/// <summary>
	/// A tag slot counts only when it passes Util.isValid and equals sTag exactly; any of the three
	/// slots can match.
	/// </summary>
	public bool isTagged(string sTag) {
		if(Util.isValid(this.talentTag) && this.talentTag == sTag) {
			return true;
		}
		if(Util.isValid(this.talentTag2) && this.talentTag2 == sTag) {
			return true;
		}
		if(Util.isValid(this.talentTag3) && this.talentTag3 == sTag) {
			return true;
		}
		return false;
	}
}
