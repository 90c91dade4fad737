//Dirty dirty hack
public class BtnRefreshInventory : SimpleEventHandler {
	/// <summary>
	/// Must be assigned: each event calls its refreshContents with no null check.
	/// </summary>
	public GuiInventory inventoryToRefresh;
		
	void Awake () {
	}

	public override void onEvent(SimpleGUIElement elem) {
		inventoryToRefresh.refreshContents();
	}
}
