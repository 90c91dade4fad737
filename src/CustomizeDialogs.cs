/*
 * Small customize-screen buttons. Applying customization copies the head mesh modifications from
 * the third-person model to the equipment model and marks customizing done. Applying a profession
 * only marks it done. The layout button shows the custom-layout elements.
 */
using UnityEngine;

public class BtnApplyCustomize : SimpleEventHandler{
	
	public override void onEvent(SimpleGUIElement elem) {
		MeshModMgr headMgr = GameActorPlayer.instance.getModelThird().getCustomHeadMeshModMgr();
		MeshModMgr headMgrEquip = GameActorPlayer.instance.getModelEquip().getCustomHeadMeshModMgr();
		// Copies from the third-person model's head manager into the equipment model's.
		headMgrEquip.copyMeshModifierDataFrom(headMgr);
		EvtWaitForGuiCustomize.isCustomizeDone = true;
	}
}

public class BtnApplyProfession : SimpleEventHandler{
	
	public override void onEvent(SimpleGUIElement elem) {
		EvtWaitForGuiCustomize.isCustomizeDone = true;
	}
}




public class BtnCustomLayout : SimpleEventHandler {

	public override void onEvent(SimpleGUIElement elem) {
		SimpleGUI.instance.showOnlyElementsWithTag("GuiCustomLayout");
	}
}
