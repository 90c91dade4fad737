/*
 * Map location with an id, group id, map position, scene name, target object name and a
 * fast-travel flag that defaults to on.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocationDef {
	public string id;
	public string groupId;
	public Vector2 mapPos;
	public string sceneName;
	public string targetObjectName;
	public bool allowFastTravel = true;
	protected Dictionary<string,string> dictText = new Dictionary<string, string>();

	public LocationDef(string id, float mapX, float mapY) {
		this.id = id;
		// Both coordinates go straight into a Vector2 for map placement.
		this.mapPos = new Vector2(mapX, mapY);
	}

	/// <summary>
	/// Localized name text behaves like JournalPage: a duplicate language throws on set, and a
	/// missing language throws on get.
	/// </summary>
	public void setText(string txt) {
		setText(LanguageConfig.ENGLISH, txt);
	}
	
	public void setText(string language, string txt) {
		dictText.Add(language, txt);
	}

	public string getText() {
		return getText(LanguageConfig.currentLanguage);
	}
	
	public string getText(string lang) {
		return dictText[lang];
	}	
}
