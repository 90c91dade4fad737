/*
 * Starts the panel at its hidden position. It saves or restores each action button's elemData2
 * string in a DataTable, under keys ActionPanel.0, ActionPanel.1 and so on, by array index.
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
