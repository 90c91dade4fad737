/*
 * Opens an external store page when the button fires.
 */
using UnityEngine;


public class BtnBuyFull : SimpleEventHandler 
{
	public override void onEvent(SimpleGUIElement elem)
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
	}
}
