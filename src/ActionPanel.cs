/*
 * Starts the panel at its hidden position. It saves or restores each action button's elemData2
 * string in a DataTable, under keys ActionPanel.0, ActionPanel.1 and so on, by array index.
 * A new item or talent link takes the first free button (addLink).
 */
using UnityEngine;


public class ActionPanel : BtnSwipeContainer
{
	public static string PROP_ELEMDATA2 = "data2";

	public SimpleGUIElement[] actionButtons;

	void Awake()
	{
		SimpleGUIElement elem = this.gameObject.GetComponent<SimpleGUIContainer>();
		if (elem != null)
		{
			elem.relPos = this.posHidden;
		}
	}

	protected string getDataId(int index)
	{
		return "ActionPanel." + index;
	}

	// does nothing when a button already holds the id or none is free
	public void addLink(string id)
	{
		SimpleGUIElement free = null;
		for (int i = actionButtons.Length - 1; i >= 0; i--)
		{
			if (actionButtons[i].elemData2 == id)
			{
				return;
			}
			if (!Util.isValid(actionButtons[i].elemData2))
			{
				free = actionButtons[i];
			}
		}
		if (free != null)
		{
			free.elemData2 = id;
		}
	}

	public void saveData(DataTable dt)
	{
		for (int i = 0; i < actionButtons.Length; i++)
		{
			dt.setString(getDataId(i), actionButtons[i].elemData2);
		}
	}

	public void loadData(DataTable dt)
	{
		for (int i = 0; i < actionButtons.Length; i++)
		{
			// Missing keys load as an empty string; reordering actionButtons changes which saved
			// value each button receives.
			actionButtons[i].elemData2 = dt.getString(getDataId(i), string.Empty);
		}
	}
}
