/*
 * The reading panel (tag GuiRead) for books: setJournalEntryId shows the first page of the journal entry the
 * book names; its NextPage and PrevPage buttons turn the pages.
 */
using UnityEngine;

public class GuiReadPanel : SimpleEventHandler
{
	public static GuiReadPanel instance;

	public SimpleText txtPage;
	protected JournalEntryDef entry;
	protected int page;

	void Awake()
	{
		instance = this;
	}

	public void setJournalEntryId(string id)
	{
		entry = JournalEntryDefMgr.getJournalEntryDef(id);
		page = 0;
		showPage();
	}

	protected void showPage()
	{
		if (entry == null || entry.listPages.Count == 0)
		{
			txtPage.setText(string.Empty);
		}
		else
		{
			txtPage.setText(entry.listPages[page].getText());
		}
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if (entry == null)
			return;

		if (elem.elemData1 == "NextPage" && page < entry.listPages.Count - 1)
		{
			page++;
			showPage();
		}
		else if (elem.elemData1 == "PrevPage" && page > 0)
		{
			page--;
			showPage();
		}
	}
}
