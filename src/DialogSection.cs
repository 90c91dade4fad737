/*
 * One spoken line of a dialog: speaker id, voice clip name, emote group and text per language.
 * Each language's text can be added once and must exist when read, since Add throws on a duplicate
 * key and the indexer throws on a missing one.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogSection
{
    /// <summary>
    /// A null speakerId makes DialogDef use its default actor.
    /// </summary>
    public string speakerId;
    public string voiceClipName;
	public string emoteGroup;

    protected Dictionary<string, string> dictText = new Dictionary<string, string>();

    public DialogSection()
    {
    }

    public void setVoiceClipName( string s )
    {
        voiceClipName = s;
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
