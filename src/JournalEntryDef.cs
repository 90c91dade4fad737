/*
 * Journal entry made of an id and its pages, kept in the order addPage was called.
 */
using System.Collections.Generic;

public class JournalEntryDef {
	public string id;
	public List<JournalPage> listPages = new List<JournalPage>();

	public JournalEntryDef(string id) {
		this.id = id;
	}
	
	public void addPage(JournalPage page) {
		listPages.Add(page);
	}
}
