/*
 * Accepts button events and takes no action on them.
 */
using UnityEngine;


public class BtnCM : SimpleEventHandler 
{
	public override void onEvent(SimpleGUIElement elem)
	{
	}
}
