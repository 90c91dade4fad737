/*
 * Profession picker. On each show it refills its container from a pool with one labelled quad per
 * profession id, storing the array index in elemInt. Choosing a quad, by a selection change or a
 * SetProfession event, shows that class definition's description. It also sets the player's
 * profession and overwrites six skill attributes with that profession's starting values.
 */
using UnityEngine;

public class ChooseProfessionPanel : SimpleEventHandler, ContainerListener {

	public SimpleText txtDesc;

	protected SimpleGUIContainer myContainer;
	/// <summary>
	/// Order matters: quads carry these indices, and indices 0, 1 and 2 select the skill presets in
	/// setCurrentProfession.
	/// </summary>
	protected string[] professionId = new string[] { "Soldier", "Infiltrator", "Adept" };
	
	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
	}
	
	public void preShowContents(SimpleGUIContainer container) {
		refreshContents();
	}
	public void selectionChanged(SimpleGUIContainer container) {
		onSelect();
	}
	
	protected void onSelect() {
		// With nothing selected there is nothing to apply.
		if (myContainer.getSelection() == null) {
			return;
		}
		int index = myContainer.getSelection().elemInt;
		setCurrentProfession(index);
		// Marks the selected quad as the container's active child.
		myContainer.setActiveChild(myContainer.getSelection(), false);
	}

	protected void setCurrentProfession(int index) {
		// index must be 0 to 2; any other value throws on the array lookup.
		CharClassDef def = ClassDefMgr.getCharClassDef(professionId[index]);
		txtDesc.setText(def.getTextDesc());
		GameActorPlayer.instance.setProfession(professionId[index]);

		// Refresh skills
		if (GameActorPlayer.instance.getProfession() == professionId[0]) {
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.MELEE, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.PISTOL, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.AUTO_RIFLE, 20);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.BALLISTICS, 15);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.EXPLOSIVES, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.SCOPE_RIFLE, 10);
		}
		else if (GameActorPlayer.instance.getProfession() == professionId[1]) {
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.MELEE, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.PISTOL, 20);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.AUTO_RIFLE, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.BALLISTICS, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.EXPLOSIVES, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.SCOPE_RIFLE, 15);
		}
		else if (GameActorPlayer.instance.getProfession() == professionId[2]) {
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.MELEE, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.PISTOL, 20);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.AUTO_RIFLE, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.BALLISTICS, 10);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.EXPLOSIVES, 15);
			GameActorPlayer.instance.attMgr.setAttribute(Attribute.AttributeId.SCOPE_RIFLE, 10);
		}
	}
	
	public void refreshContents() {
		// The pool is reset first because refreshContents runs on every show.
		reset();
		int i = 0;
		foreach (string prof in  professionId) {
			SimpleQuad quad = getNextQuad();
			quad.elemData1 = "SetProfession";
			// elemInt carries the index that setCurrentProfession reads; containerOrder gets the
			// same value.
			quad.elemInt = i;
			quad.containerOrder = i;
			quad.setLabelText(professionId[i]);
			i++;
		}

		// Laid out once after all quads are filled.
		myContainer.layout();
	}

	protected SimpleQuad getNextQuad() {
		return (SimpleQuad)(myContainer.getGuiPoolElement());
	}
	
	protected void reset () {
		myContainer.resetGuiPool();
	}
	
	public override void onEvent(SimpleGUIElement elem) {
		
		if (elem.elemData1 == "SetProfession") {
			setCurrentProfession(elem.elemInt);
		}
	}
	public void preHideContents(SimpleGUIContainer container) {
	}
	public void postShowContents(SimpleGUIContainer container) {
	}
}
