/*
 * Weapon item definition that adds a damage type, an energy cost per shot, an ammo item id and
 * animation group names to the base item. It sorts itself into energy, ammo or melee from those
 * fields rather than from its item type. It prices itself by weapon type and weight.
 */
using UnityEngine;

public class ItemDefWeapon : ItemDef {
		
	public static string ANIM_CHAIN_DEFAULT = "ChainDefault"; 
	public static string ANIM_CHAIN_AXE = "ChainAxe"; 
	public static string ANIM_CHAIN_SWORD = "ChainSword"; 
		
	public static string ANIM_GROUP_BOW = "Bow"; 
	public static string ANIM_GROUP_BOW_RIDE = "BowRide"; 
	public static string ANIM_GROUP_CROSSBOW = "Crossbow"; 
	public static string ANIM_GROUP_GUN = "Gun"; 
	public static string ANIM_GROUP_PISTOL = "Pistol";
	public static string ANIM_GROUP_THROW = "Throw"; 
	public static string ANIM_GROUP_MAGIC = "Magic";
	public static string ANIM_GROUP_MELEE_SPECIAL = "MeleeSpecial"; 
	public static string ANIM_GROUP_RANGE_SPECIAL = "RangeSpecial"; 
	
	public ItemDef.DamageType damageType;
	public int energyPerShot;
	public string ammoItem;

	public string animGroupChain;
	public string animGroupMove;

	public ItemDefWeapon(string defId, string name, ItemType type, ItemGrade grade, DamageType damageType) :
		base(defId, name, type, grade) {
		this.damageType = damageType; 
	}	

	/// <summary>
	/// Names are compared exactly and case-sensitively against PIERCE through LAST. An unmatched
	/// string returns PIERCE, so bad data quietly becomes pierce damage.
	/// </summary>
	public static DamageType convertDamageType(string s) {
		DamageType retVal = DamageType.PIERCE;
		for(DamageType damageType = DamageType.PIERCE; damageType <= DamageType.LAST; damageType++) {
			if(s == damageType.ToString()) {
				return damageType;
			}		
		}		
		return retVal;
	}

	/// <summary>
	/// Only WEAPON_MELEE gets the sword chain; every other type gets the default chain.
	/// </summary>
	public static string getDefaultAnimGroupChain(ItemDef.ItemType type, Attribute.AttributeId attId) {
		if(type == ItemType.WEAPON_MELEE) {
			return ANIM_CHAIN_SWORD;
		}
		return ANIM_CHAIN_DEFAULT;
	}
	
	public override bool isWeapon() {
		return true;
	}

	public override bool isEnergyWeapon() {
		if(energyPerShot > 0) {
			return true;
		}		
		return false;
	} 
	
	public override bool isAmmoWeapon() {
		if(ammoItem != null) {
			return true;
		}
		return false;
	} 
	
	/// <summary>
	/// Counts as melee when it has neither a positive energyPerShot nor an ammo item. A
	/// WEAPON_RANGE definition with neither still reports melee.
	/// </summary>
	public override bool isMeleeWeapon() {
		if(isEnergyWeapon()) {
			return false;
		}
		if(isAmmoWeapon()) {
			return false;
		}
		return true;
	} 
	
	/// <summary>
	/// Melee weapons cost 30 per point of power, ranged 40, and all others 50, then the price is
	/// scaled by 10 over weight. A ranged weapon with power 2 and weight 5 gives 80 × 2 = 160. A
	/// weight of 0 skips the scaling.
	/// </summary>
	public override int getGoldValue() {
		if(myGoldValue > 0) {
			return myGoldValue;
		}
		float goldValue = 0.0f;
		if(type == ItemType.WEAPON_MELEE) {
			goldValue = 30.0f * power;
		} else if(type == ItemType.WEAPON_RANGE) {
			goldValue = 40.0f * power;
		} else {
			goldValue = 50.0f * power;
		}
		if(weight != 0) {
			return (int)(goldValue * (10.0f / weight));
		}
		return (int)goldValue;
	}
	
	public override ItemInstance createItemInstance() {
		return new ItemInstanceMesh(this);	
	}
}
