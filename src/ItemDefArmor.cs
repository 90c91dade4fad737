/*
 * Armor item definition that always reports itself as armor and builds a mesh instance. Unlike the
 * base and weapon pricing, its price comes from power alone and is never divided by weight.
 */
using UnityEngine;

public class ItemDefArmor : ItemDef {

	public ItemDefArmor(string defId, string name, ItemType type, ItemGrade grade) :
		base(defId, name, type, grade) {
	}

	public override ItemInstance createItemInstance() {
		return new ItemInstanceMesh(this);	
	}
	
	public override bool isArmor() {
		return true;
	}
	
	public override int getGoldValue() {
		if(myGoldValue > 0) {
			return myGoldValue;
		}
		float goldValue = 0.0f;
		// Shields cost 30 per point of power and all other armor costs 100, so a helmet with power
		// 1.5 sells for 150; a positive myGoldValue bypasses this.
		if(type == ItemType.SHIELD) {
			goldValue = 30.0f * power;
		} else {
			goldValue = 100.0f * power;
		}
		return (int)goldValue;
	}
}
