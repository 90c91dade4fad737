/*
 * Told by SimpleGUI each time the elements of a GUI tag are shown (showElementsWithTag / showOnlyElementsWithTags).
 */
using UnityEngine;

public interface SimpleGUIListener
{
	void onShowTag(string guiTag);
}
