/*
 * Customization handlers. The eye and hair color sliders map a 0–1 slider onto a list of colors
 * and blend the two neighbouring colors. The mesh slider drives each registered MeshModifier over
 * the range -1 to 1, and the reset button resets each listed MoveableButton. Colors and meshes
 * update both when the slider changes and when it is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtnEyeColor : SimpleEventHandler {

	public Color[] eyeColorOptions;
	
	public override void onEvent(SimpleGUIElement elem) {
		updateEyeColor(elem.elemFloat);
	}

	public override void onShowElement(SimpleGUIElement elem) {
		print ("******************OnShow eye color slider:");
		updateEyeColor(elem.elemFloat);
	}
	
	public void updateEyeColor(float fSlider) {

		// The 0–1 range is split into lastIndex equal steps. With 5 colors the step is 0.25, and a
		// slider value of 0.6 gives indices 2 and 3 with weight (0.6 − 0.5) / 0.25 = 0.4.
		int lastIndex = eyeColorOptions.Length - 1;
		float lastIndexFloat = 1.0f / lastIndex;
		int firstIndex = (int)(fSlider / lastIndexFloat);
		int secondIndex = firstIndex + 1;
		// At slider 1.0, firstIndex equals lastIndex, so secondIndex is clamped and the last color
		// is used with weight 1.
		if (secondIndex > lastIndex) {
			secondIndex = lastIndex;
		}
		float firstIndexFloat = firstIndex * lastIndexFloat;
		float secondIndexFloat = secondIndex * lastIndexFloat;

		float weight = 1;
		if (firstIndex == secondIndex) {
			weight = 1;
		}
		else {
			weight = (fSlider - firstIndexFloat) / (secondIndexFloat - firstIndexFloat);
		}
		Color col = Color.Lerp(eyeColorOptions[firstIndex], eyeColorOptions[secondIndex], weight);
		GameActorPlayer.instance.setEyeColor(col);
	}
}

public class BtnHairColor : SimpleEventHandler {

	public Color[] hairColorOptions;

	public override void onEvent(SimpleGUIElement elem) {
		updateHairColor(elem.elemFloat);
	}

	public override void onShowElement(SimpleGUIElement elem) {
		print ("******************OnShow hair color slider:");
		updateHairColor(elem.elemFloat);
	}

	public void updateHairColor(float fSlider) {
		
		// Same blend as the eye colors: the colors on either side of fSlider, weighted by its
		// position between their steps.
		int lastIndex = hairColorOptions.Length - 1;
		float lastIndexFloat = 1.0f / lastIndex;
		int firstIndex = (int)(fSlider / lastIndexFloat);
		int secondIndex = firstIndex + 1;
		if (secondIndex > lastIndex) {
			secondIndex = lastIndex;
		}
		float firstIndexFloat = firstIndex * lastIndexFloat;
		float secondIndexFloat = secondIndex * lastIndexFloat;
		
		float weight = 1;
		if (firstIndex == secondIndex) {
			weight = 1;
		}
		else {
			weight = (fSlider - firstIndexFloat) / (secondIndexFloat - firstIndexFloat);
		}
		Color col = Color.Lerp(hairColorOptions[firstIndex], hairColorOptions[secondIndex], weight);
		GameActorPlayer.instance.setHairColor(col);
	}
}

public class BtnMeshModSlider : SimpleEventHandler {

	/// <summary>
	/// Filled through addMeshModifier, which ignores duplicates; every slider change is applied to
	/// each entry.
	/// </summary>
	protected List<MeshModifier> listMeshModifier = new List<MeshModifier>();

	public override void onEvent(SimpleGUIElement elem) {
		updateMeshModifier(elem.elemFloat);
	}
	
	public override void onShowElement(SimpleGUIElement elem) {
		updateMeshModifier(elem.elemFloat);
	}
	
	public void addMeshModifier(MeshModifier mm) {
		if (!listMeshModifier.Contains(mm)) {
			listMeshModifier.Add(mm);
		}
	}
	
	public void updateMeshModifier(float fSlider) {
		
		// Maps slider 0–1 to -1–1: 0.5 gives 0 and 0.75 gives 0.5, and each modifier then
		// recomputes its mesh from that value.
		float mod = fSlider * 2 - 1;
		foreach (MeshModifier m in listMeshModifier) {
			m.currentMod = mod;
			m.recalcMesh();
		}
	}
}

public class BtnResetCustom : SimpleEventHandler {

	public MoveableButton[] btns;

	public override void onEvent(SimpleGUIElement elem) {
		for (int i=0; i < btns.Length; i++) {
			btns[i].reset();
		}
	}
}
