using UnityEngine;

/// <summary>
/// waits for public static isCustomizeDone to become true
/// </summary>
public class EvtWaitForGuiCustomize : CutSceneEvent {
	public static bool isCustomizeDone;
	
	public override void onActivate (CutScene cs) {
		isCustomizeDone = false;
	}
	
	public override void onUpdate (CutScene cs) {
		if (isCustomizeDone) {
			setComplete();
		}
	}
}
