/*
 * Opens the special trade screen: it initializes the trade panel, shows only elements with the
 * special-trade tag, and then shows the two background elements on top of that filter.
 */
using UnityEngine;

public class BtnIapShop : SimpleEventHandler {
	
	public GuiInventoryTradeSpecial tradeSpecial;
	public SimpleGUIElement elemBackground;
	public SimpleGUIElement elemBackground2;
	
	protected SimpleGUIElement elem;
	
	//called at application start (and possible later), high performance init
	void Awake () {
		elem = GetComponent<SimpleGUIElement>();
	}

	public override void onEvent(SimpleGUIElement elem) {
		tradeSpecial.init();
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_TRADE_SPECIAL);
		elemBackground.show(false);
		elemBackground2.show(false);
	}

	void LateUpdate () {
		if (elem.isEnabled && Application.platform == RuntimePlatform.Android) {
		}
	}

}
