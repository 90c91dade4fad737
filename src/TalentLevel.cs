/*
 * One level of a talent: cooldown, passive effects, usable effects, requirements and text per
 * language.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalentLevel {
	public float cooldown = 1.0f;
	
	public List<TalentEffect> listTalentEffects = new List<TalentEffect>();
	public List<UseEffect> listUseEffects = new List<UseEffect>();
	public List<CharacterRequirement> listRequirements = new List<CharacterRequirement>();
	
	protected Dictionary<string, string> dictText = new Dictionary<string, string>();
	
	public TalentLevel() {	}
	
	public void setText(string txt) {
		this.setText(LanguageConfig.ENGLISH, txt);
	}
	/// <summary>
	/// Dictionary.Add throws if that language already has text.
	/// </summary>
	public void setText(string language, string txt) {
		dictText.Add(language, txt);
	}
	public string getText() {
		return this.getText(LanguageConfig.currentLanguage);
	}
	/// <summary>
	/// Throws KeyNotFoundException when no text was set for the language, so text set only in
	/// English fails under another current language.
	/// </summary>
	public string getText(string lang) {
		return dictText[lang];
	}
	
	public UseEffect addUseEffect(string effectId, int effectLevel) {
		UseEffect ueffect = new UseEffect(effectId, effectLevel);
		listUseEffects.Add(ueffect);

		return ueffect;
	}
	
	/// <summary>
	/// Activatable means at least one use effect; a level with only passive TalentEffects is not.
	/// </summary>
	public bool isActivatable() {
		if(this.listUseEffects.Count > 0) {
			return true;
		}
		return false;
	}
}
