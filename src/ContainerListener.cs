/*
 * Callbacks a SimpleGUIContainer sends to the panel that listens to it (setContainerListener): before its
 * contents are shown, after they are shown, before they are hidden, and when its selection changes.
 */
using UnityEngine;

public interface ContainerListener
{
	void preShowContents(SimpleGUIContainer container);
	void postShowContents(SimpleGUIContainer container);
	void preHideContents(SimpleGUIContainer container);
	void selectionChanged(SimpleGUIContainer container);
}
