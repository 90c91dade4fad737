/*
 * Holds character class definitions in a static registry keyed by id, and each definition stores
 * description text per language. Each id is registered once, and a lookup returns null for an
 * empty or unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharClassDef
{
	public string id;
	public string name;
	public string special;
	public string specialAnim;

	public List<string> abilityGroups = new List<string>();
	protected Dictionary<string,string> dictTextDesc = new Dictionary<string, string>();
	
	public CharClassDef(string id, string name)
	{
		this.id = id;
		this.name = name;
	}
	
	
	public void setTextDesc(string txt)
	{
		setTextDesc(LanguageConfig.ENGLISH,txt);
	}
	
	public void setTextDesc(string language, string txt)
	{
		// Dictionary.Add throws if text for this language was already set.
		dictTextDesc.Add(language, txt);
	}
	
	public string getTextDesc()
	{
		return getTextDesc(LanguageConfig.currentLanguage);
	}
	
	public string getTextDesc(string lang)
	{
		// The indexer throws when no text exists for the language, for example the current
		// language when only English was set.
		return dictTextDesc[lang];
	}
	
}


public class ClassDefMgr
{
	public static string[] resourceFiles = {"classes"};
	
	/// <summary>
	/// Static, so every caller shares it until clearDefs empties it.
	/// </summary>
	static Dictionary<string, CharClassDef> dictClassDef = new Dictionary<string, CharClassDef>();

	public static void clearDefs()
	{
		dictClassDef.Clear();
	}
	
	public static void addClassDef(CharClassDef def)
	{
		// A duplicate id is logged and dropped, and the first definition stays.
		if (dictClassDef.ContainsKey(def.id))
		{
			MonoBehaviour.print("Class definition already exists: " + def.id);
		}
		else
		{
			dictClassDef.Add(def.id, def);
		}
	}
		
	public static CharClassDef getCharClassDef(string id)
	{
		if (id == null || id == string.Empty)
		{
			return null;
		}
		
		CharClassDef ret = null;
		if (dictClassDef.TryGetValue(id, out ret))
		{
			return ret;
		}
		
		Debug.Log("Class def not found: " + id);
		
		return null;
	}
	
}
