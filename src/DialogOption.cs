/*
 * One player choice in a dialog node: localized text, the actions run when it is picked, an
 * optional child node and a link id. Whether it is enabled comes from the inherited conditions.
 * The CMD_ constants are command strings. getActionText builds a gold-cost suffix from the first
 * PAY_GOLD action.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogOption : ConditionalDataDef
{
	/// <summary>
	/// Set by DialogDef.addDialogOption. childDialogDef is set only through setChildDialogDef,
	/// which also sets the child's back link.
	/// </summary>
	public DialogDef parentDialogDef;
	protected DialogDef childDialogDef;

    public List<ActionDef> listActions = new List<ActionDef>();

    public string dialogLinkId;


	public static string CMD_DIALOG = "dialog";
	public static string CMD_BYE = "bye";
	public static string CMD_TRAIN = "train";
	public static string CMD_TRAIN_CONFIRM = "trainConfirm";
	public static string CMD_TRAIN_CANCEL = "trainCancel";
	public static string CMD_TRADE_DONE = "tradeDone";
	public static string CMD_TRADE_CANCEL = "tradeCancel";
	public static string CMD_TRADE_MODE_BUY = "tradeModeBuy";
	public static string CMD_TRADE_MODE_SELL = "tradeModeSell";
	public static string CMD_BUY = "buy";
	public static string CMD_BUY_CONFIRM = "buyConfirm";
	public static string CMD_SELL = "sell";
	public static string CMD_SELL_CONFIRM = "sellConfirm";
	public static string CMD_QUEST_START = "questStart";
	public static string CMD_QUEST_STEP = "questStep";
	public static string CMD_QUEST_COMPLETE = "questComplete";



    protected Dictionary<string, string> dictText = new Dictionary<string, string>();

    public DialogOption()
    {
    }

    public void addAction(ActionDef actionDef )
    {
    	listActions.Add( actionDef );
    }

	public void setChildDialogDef( DialogDef def ) {
		childDialogDef = def;
		// Giving the child a parent option marks it as non-root, so DialogDefMgr reaches it only
		// through this option.
		def.parentDialogOption = this;
	}

	public DialogDef getChildDialogDef() {
		return childDialogDef;
	}

    public bool isEnabled()
    {
        if ( !isConditionsMet() )
        {
            return false;
        }

        return true;
    }

    public void setText(string txt)
    {
        setText(LanguageConfig.ENGLISH, txt);
    }

	public void setText(string language, string txt)
    {
        // Dictionary.Add throws if the language already has text, so each language can be set only
        // once.
        dictText.Add(language, txt);
    }

    public string getText()
    {
        return getText(LanguageConfig.currentLanguage);
    }

    public string getText(string lang)
    {
        // Throws KeyNotFoundException when the language has no text; there is no fallback to
        // English.
        return dictText[lang];
    }

	public string getActionText() {

		string result = string.Empty;

		foreach( ActionDef ad in listActions ) {
			// Only the first PAY_GOLD action counts: "-5" at level 2 gives " (Pay 10 gold)". With
			// no pay action the result is an empty string.
			if( ad.actionId == ActionDef.PAY_GOLD ) {
				return " (Pay " + ad.calcGoldAmount() + " gold)";
			}
		}
		return result;
	}

}
