/*
 * Localized text for a game text id. Each language can be set once, since Add throws on a
 * duplicate key. getText throws when the current language has no text.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameTextDef {
	
	public string id;
    protected Dictionary<string, string> dictText = new Dictionary<string, string>();

    public GameTextDef(string id)
    {
        this.id = id;
    }

    public void setText(string txt)
    {
        setText(LanguageConfig.ENGLISH, txt);
    }

    public void setText(string language, string txt)
    {
        dictText.Add(language, txt);
    }

    public string getText()
    {
        return getText(LanguageConfig.currentLanguage);
    }

    public string getText(string lang)
    {
        return dictText[lang];
    }
}
