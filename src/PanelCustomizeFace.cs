/*
 * Binds the player's custom-head mesh modifiers to five face sliders each time the panel is about
 * to show. Start registers the panel as its container's listener so that preShowContents runs.
 */
using UnityEngine;

public class PanelCustomizeFace : MonoBehaviour, ContainerListener
{
	public BtnMeshModSlider sliderBrow;

	public BtnMeshModSlider sliderNose;

	public BtnMeshModSlider sliderMouth;

	public BtnMeshModSlider sliderJawWidth;

	public BtnMeshModSlider sliderJawLength;

	protected SimpleGUIContainer myContainer;

	private void Start()
	{
		this.myContainer = (SimpleGUIContainer)base.GetComponent(typeof(SimpleGUIContainer));
		if (this.myContainer != null)
		{
			this.myContainer.setContainerListener(this);
		}
	}

	public void preShowContents(SimpleGUIContainer container)
	{
		// Modifiers are looked up by id in the head MeshModMgr taken from getModelThird.
		MeshModMgr customHeadMeshModMgr = GameActorPlayer.instance.getModelThird().getCustomHeadMeshModMgr();
		this.sliderBrow.addMeshModifier(customHeadMeshModMgr.getById("Brow"));
		this.sliderNose.addMeshModifier(customHeadMeshModMgr.getById("Nose"));
		this.sliderMouth.addMeshModifier(customHeadMeshModMgr.getById("Mouth"));
		this.sliderJawWidth.addMeshModifier(customHeadMeshModMgr.getById("JawWidth"));
		// The jaw-width slider drives two modifiers together, JawWidth and Cheekbone.
		this.sliderJawWidth.addMeshModifier(customHeadMeshModMgr.getById("Cheekbone"));
		this.sliderJawLength.addMeshModifier(customHeadMeshModMgr.getById("JawLength"));
	}

	public void preHideContents(SimpleGUIContainer container)
	{
	}

	public void selectionChanged(SimpleGUIContainer container)
	{
	}

	public void postShowContents(SimpleGUIContainer container)
	{
	}
}
