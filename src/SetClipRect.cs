/*
 * Applies the configured clip rectangle to each element whenever it is shown.
 */
using UnityEngine;

public class SetClipRect : SimpleEventHandler {

	public Vector4 clipRect = new Vector4 (0,0,1,1);

	public override void onShowElement(SimpleGUIElement elem){
		elem.setClipRect(clipRect);
	}
}
