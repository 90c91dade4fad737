/*
 * On show, hides its element when it is enabled and the player has fewer than one attribute point
 * left to spend.
 */
using UnityEngine;


public class BtnAttPointsListener : SimpleEventHandler 
{
	void Start()
	{

	}

	public override void onShowElement(SimpleGUIElement elem)
	{
		if (elem.isEnabled && GameActorPlayer.instance.attMgr.attributePointsToSpend < 1)
		{
			elem.hide(true);
		}
	}
}
