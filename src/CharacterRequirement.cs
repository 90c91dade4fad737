/*
 * One prerequisite checked against the player actor; reqType decides how sData and nData are read.
 */
using UnityEngine;

public class CharacterRequirement {
	public enum ReqType {
		CHARACTER_LEVEL,
		ATTRIBUTE_LEVEL,
		TALENT_LEVEL,
	};
	
	public ReqType reqType;
	public string sData;
	public int nData;
	
	public CharacterRequirement(ReqType type, string sData, int nData) {
		this.reqType = type;
		this.sData = sData;
		this.nData = nData;
	}
	
	public static ReqType convertType(string s) {
		for(ReqType rt = ReqType.CHARACTER_LEVEL; rt<=ReqType.TALENT_LEVEL; rt++) {
			if(s == rt.ToString()) {
				return rt;
			}
		}
		// super hack: returns a valid ReqType; by default, main character's level
		return ReqType.CHARACTER_LEVEL;
	}
	
	/// <summary>
	/// CHARACTER_LEVEL passes when the player's level is at least nData, so nData 5 passes at level
	/// 5. ATTRIBUTE_LEVEL converts sData to an attribute id and compares that attribute's base
	/// value, not a modified one, with nData.
	/// </summary>
	public bool verify() {
		if(this.reqType == ReqType.CHARACTER_LEVEL) {
			if(GameActorPlayer.instance.level >= this.nData){
				return true;
			}
			return false;
		} else if (this.reqType == ReqType.ATTRIBUTE_LEVEL) {
			if (GameActorPlayer.instance.attMgr.getAttribute(Attribute.convertAttributeId(this.sData)).getBaseValue() >= this.nData) {
				return true;
			}
			return false;
		} else if (this.reqType == ReqType.TALENT_LEVEL) {
			return false;
		}
		return false;
	}
}
