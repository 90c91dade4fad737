using UnityEngine;
using System.Collections.Generic;

public class ItemDef : DataDef {
	
	public enum DamageType {
		PIERCE,
		SLASH,
		CHOP,
		CRUSH,
		MINE,
		FIRE,
		MISSILE,
		LIGHTNING,
		EARTH,
		POISON,
		LAST
	}

	public enum ItemType {
		NONE,
		WEAPON_MELEE,
		WEAPON_RANGE,
		WEAPON_THROWN,
		WEAPON_AMMO,
		SHIELD,
		ARMOR_CHEST,
		ARMOR_WRISTS,
		ARMOR_HANDS,
		ARMOR_LEGS,
		ARMOR_FEET,
		ARMOR_SHOULDERS,
		ARMOR_HEAD,
		SCROLL,
		POTION,
		RUNE,
		SPELL,
		JEWELRY,
		PLANT,
		STONE,
		GENERIC,
		KEY,
		GEM,
		BOOK,
		FURNITURE,
		FOOD,
		RING,
		JETPACK,
		LAST
	}

	public enum ItemCategory {
		WEAPON,
		ARMOR,
		OTHER
	}

	public enum ItemGrade {				// Item's rarity
		GRADE0,
		GRADE1,
		GRADE2,
		GRADE3,
		GRADE4,
		GRADE5
	}

	public string id;
	public string name;
	public ItemType type;
	public ItemGrade grade;
	public string guiPrefabName;

	public int stackSize = 1;					// Stackable count
	public int charges = -1;					// Usable count 
	public int techLevel = 1;
	public Attribute.AttributeId attId;			// The attribute that is stressed when used
	public float weight;						// Item weight (affects load bearing accordingly)
	public float power = 1.0f;		
	public float variance = 1.0f; 				// Lends variety to base item stat calculations
	public int myGoldValue;						// Override value of sale
	public int iconId = -1;
	public string questId;						// A quest in which this item is a goal

	public string animGroupName;
	public float range = 2.5f;

	public string data;							// stores any kind of custom data (use text tags to parse). Current samples: artifacts, tutorials, journal entry ids, etc.

	public List<PrefabDef> prefabDefs;			// Original model's game object name + desired mount object to add the prefab to
	public List<MaterialDef> matDefs;			// Original model's game object's material(s)
	public Dictionary<Attribute.AttributeId,AttEffect> attEffects = new Dictionary<Attribute.AttributeId, AttEffect>();	
	public List<UseEffect> useEffects;			// Items that have functional effect when used. changes player's state: attributes, combat state, etc.
	public int enhancementSlots = 0;				

	public ItemDef(string defId, string name, ItemType type, ItemGrade grade) {
		id = defId;
		this.name = name;
		this.type = type;
		this.grade = grade;
	}

	public static ItemType convertItemType(string s) {
		ItemType retVal = ItemType.NONE;
		for(ItemType itemType = ItemType.NONE; itemType <= ItemType.LAST; itemType++) {
			if(s == itemType.ToString()) {
				return itemType;
			}		
		}
		return retVal;
	}
	
	public static ItemGrade convertItemGrade(string s) {
		return (ItemGrade)int.Parse(s);
	}

	public bool isStackable() {
		if(stackSize > 1) {
			return true;
		}
		return false;
	}

	public virtual bool isWeapon() {
		return false;
	}
	
	public virtual bool isEnergyWeapon() {
		return false;
	} 
	
	public virtual bool isAmmoWeapon() {
		return false;
	} 
	
	public virtual bool isMeleeWeapon() {
		return false;
	} 

	public virtual bool isArmor() {
		return false;
	}
	
	public virtual int getGoldValue() {	
		if(myGoldValue > 0) {
			return myGoldValue;
		}
		float goldValue = 0.0f;
		if(type == ItemType.FURNITURE){
			return (int)(weight * 50);
		} else if(type == ItemType.FOOD) {
			goldValue = power;
		} else {
			goldValue = 10.0f * power;
		}
		if(weight != 0) {
			return (int)(goldValue * (10.0f / weight));
		}
		return (int)goldValue;
	}

	public bool isLinkable() {
		if(isWeapon()) {
			return true;	
		}
		if(type == ItemType.POTION) {
			return true;
		}		
		if(hasUseEffects()) {
			return true;
		}		
		return false;	
	}

	public bool isDestroyable() {
		if(questId == null) {
			return true;
		} 
		// unable to destroy if the quest for it is active
		if(GameActorPlayer.instance.questMgr.isStarted(questId) &&
			!GameActorPlayer.instance.questMgr.isComplete(questId)) {
			return false;
		}
		return true;
	}

	public bool isEnhanceable() {
		if(stackSize != 1) {
			return false;
		}
		return isWeapon();
	}
	
	public virtual ItemInstance createItemInstance() {
		return new ItemInstanceMesh(this);	
	}
	
	public ItemCategory getCategory() {
		if(type == ItemType.NONE) {
			return ItemCategory.OTHER;
		} else if(type <= ItemType.WEAPON_AMMO) {
			return ItemCategory.WEAPON;
		} else if(type <= ItemType.ARMOR_HEAD) {
			return ItemCategory.ARMOR;
		}
		return ItemCategory.OTHER;			
	}

	public int getIconId() {
		if(iconId > -1) {
			return iconId;
		}
		return 1;
	}
	
	public void addPrefabDef(string prefabName, string mountName) {
		if(prefabDefs == null) {
			prefabDefs = new List<PrefabDef>();
		}
		PrefabDef prefabDef = new PrefabDef(prefabName, mountName);
		prefabDefs.Add(prefabDef);
	}

	public void addAttributEffect(Attribute.AttributeId attId, float amount) {
		if(attEffects == null) {
			attEffects = new Dictionary<Attribute.AttributeId, AttEffect>();
		}
	 	AttEffect attEffect = new AttEffect(attId, amount);
		attEffects.Add(attId, attEffect);	
	}
	public void addMaterialDef(string matName, int index) {
		if(matDefs == null) {
			matDefs = new List<MaterialDef>();
		}
		MaterialDef matDef = new MaterialDef(matName, index);
		matDefs.Add(matDef);
	}

	// use effects are caused by:
	// - equipping (each turn)
	// - melee attack (on hit)
	// - using an item (activation)
	public UseEffect addUseEffect(string effectId, int effectLevel) {
		if(useEffects == null) {
			useEffects = new List<UseEffect>();
		}
		UseEffect useEffect = new UseEffect(effectId, effectLevel);
		useEffects.Add(useEffect);
		return useEffect;
	}

	public bool hasUseEffects() {
		if(useEffects == null) {
			return false;
		}
		return true;
	}

	public void setGuiPrefab(string s) {
		this.guiPrefabName = s;
	}
	
}
