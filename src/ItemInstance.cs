/*
 * Represents one stack or single copy of an item definition, with its own quantity, energy, tech
 * level, weapon-wheel flag and enhancement list. The base class only records which GameModel it is
 * attached to and exposes no prefabs; ItemInstanceMesh overrides attach, detach and the prefab
 * accessors. It also fetches a pooled GUI object on demand, builds info text, prices the stack and
 * sums attribute bonuses from its definition and enhancements, which Inventory adds up over
 * equipped items.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemInstance
{
	public ItemDef def							= null;
	public int currentQuantity					= 1;
	public int currentEnergy					= 100;
	public int currentTechLevel					= 1;
	public bool weaponWheel						= false;
	public List<ItemEnhancement> listEnhancements = new List<ItemEnhancement>();

	protected GameModel gameModelOwner			= null;
	protected GameObject objGuiPrefab			= null;
	
	//temporary
	float modifyValueScratch					= 0;
	
	public ItemInstance(ItemDef def)
	{
		this.def = def;
		// Tech level starts from the definition, and loadData overwrites it with the saved value.
		currentTechLevel = def.techLevel;
	}
	
	public ItemInstance createClone()
	{
		// Only quantity and enhancements are copied; energy, tech level and the weapon-wheel flag
		// come from createItemInstance. Each enhancement is a new object with the same source and
		// charges but no meshes.
		ItemInstance newInstance = def.createItemInstance();
		newInstance.currentQuantity = this.currentQuantity;
		foreach (ItemEnhancement srcEnhance in listEnhancements)
		{
			newInstance.listEnhancements.Add(new ItemEnhancement(srcEnhance.defSrc, srcEnhance.currentCharges));
		}
		return newInstance;
	}
	
	public void addQuantity(int n)
	{
		currentQuantity += n;
	}
	
	public void setQuantity(int n)
	{
		currentQuantity = n;
	}
	
	public bool hasStackSpace()
	{
		// With a stack size of 5, the stack accepts more while its quantity is 0 to 4.
		if (currentQuantity < def.stackSize)
			return true;
		return false;
	}
	
	public bool isAttached()
	{
		if (gameModelOwner != null)
			return true;
		return false;
	}
	
	public GameModel getModel()
	{
		return gameModelOwner;
	}
	
	public virtual void attach(GameModel modelOwner)
	{
		this.gameModelOwner = modelOwner;
	}
	
	public virtual void detach()
	{
		this.gameModelOwner = null;
	}
	
	public virtual int getNumPrefabs()
	{
		return 0;
	}
	
	public GameObject getPrefab()
	{
		return getPrefabAtIndex(0);
	}
	
	public bool canAddEnhancements()
	{
		if (listEnhancements.Count < def.enhancementSlots)
			return true;
		return false;
	}
	
	public bool hasChargedEnhancement()
	{
		foreach (ItemEnhancement enhancement in listEnhancements)
		{
			if (enhancement.isChargedEffect())
				return true;
		}
		return false;
	}
	
	public ItemEnhancement getChargedEnhancement()
	{
		foreach (ItemEnhancement enhancement in listEnhancements)
		{
			if (enhancement.isChargedEffect())
				return enhancement;
		}
		return null;
	}
	
	public ActorWeaponEnhancement getActorWeaponEnhancement()
	{
		foreach (ItemEnhancement enhancement in listEnhancements)
		{
			if (enhancement.actorWeaponEnhancement != null)
				return enhancement.actorWeaponEnhancement;
		}
		return null;
	}	

	public bool addEnhancement(ItemEnhancement enhancement, out string status)
	{
		// The slot count comes from the definition; status carries a display message on failure
		// and "OK" on success.
		if (listEnhancements.Count >= def.enhancementSlots)
		{
			status = "There are no available slots.";
			return false;
		}
		listEnhancements.Add(enhancement);
		status = "OK";
		return true;
	}
	
	public void removeEnhancement(ItemEnhancement enhancement)
	{
		// Releases the enhancement's pooled meshes before dropping it; mesh instances then
		// recompute their extra material, because the tint may change.
		enhancement.release();
		listEnhancements.Remove(enhancement);
		
		if (this is ItemInstanceMesh)
		{
			ItemInstanceMesh iim = (ItemInstanceMesh)this;
			iim.updateEnhancementMaterials();
		}
	}
	
	public virtual GameObject getPrefabAtIndex(int index)
	{
		return null;
	}
	
	public bool hasGuiPrefab()
	{
		// Treats null and empty names alike; Inventory.isLootEmpty relies on this.
		if (def.guiPrefabName == null || def.guiPrefabName == string.Empty)
			return false;
		return true;
	}
	
	public GameObject getGuiPrefab()
	{
		if (def.guiPrefabName == null)
			return null;
		// Fetched once from the pool and cached until releaseGuiPrefab returns it.
		if (objGuiPrefab == null)
			objGuiPrefab = ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_GUI_BASE + def.guiPrefabName);
		return objGuiPrefab;
	}
	
	public void releaseGuiPrefab()
	{
		if (objGuiPrefab != null)
		{
			ObjectPoolMgr.instance.returnObject(objGuiPrefab);
			objGuiPrefab = null;
		}
	}
	
	public string getBasicItemInfo()
	{
		return getBasicItemInfo(1);
	}
	
	public string getBasicItemInfo(float goldValueFactor)
	{
		string info = def.name+"\n";
		if (def.isWeapon())
		{
			info += "Skill: "+def.attId+"\n";
			Vector2 range = MyGameMgr.getDamageRange(GameActorPlayer.instance, this);
			info += "Damage: "+((int)range.x)+" - "+((int)range.y)+"\n";
			info += "Tech Level: "+currentTechLevel+"\n";
			
			// Every weapon definition is cast to ItemDefWeapon here to read its energy or ammo
			// details.
			ItemDefWeapon weaponDef = (ItemDefWeapon)def;
			if (def.isEnergyWeapon())
				info += "Power Drain: "+((ItemDefWeapon)weaponDef).energyPerShot+"%\n";
			else if (def.isAmmoWeapon())
				info += "Ammunition: "+ItemDefMgr.getItemDef(weaponDef.ammoItem).name+"\n";
			info += getWeightAndGoldInfo(goldValueFactor);
		}
		else if (def.isArmor())
		{
			info += "Defense: "+def.power+"\n";
			info += getWeightAndGoldInfo(goldValueFactor);
		}
		else if (def.type == ItemDef.ItemType.FOOD)
		{
			info += "Food: "+ def.power+"\n";
			if (currentQuantity > 1)
				info += "Quantity: "+currentQuantity+"\n";
			info += getWeightAndGoldInfo(goldValueFactor);
		}
		else
		{
			if (currentQuantity > 1)
				info += "Quantity: "+currentQuantity+"\n";
			info += getWeightAndGoldInfo(goldValueFactor);
		}
		return info;
	}
	
	protected string getWeightAndGoldInfo(float goldValueFactor)
	{
		return "Weight: "+(def.weight * currentQuantity)+"  Value: "+getGoldValue(goldValueFactor)+" credits";
	}
	
	public int getGoldValue(float goldValueFactor)
	{
		// The factor scales the unit value, which is truncated before multiplying: a factor of 0.5
		// on a value of 25 gives 12, and quantity 3 gives 36. Negative results become 0.
		int val = (int)(goldValueFactor * def.getGoldValue());
		val = val * currentQuantity;
		if (val < 0)
			val = 0;
		return val;
	}

	public string getOtherItemInfo()
	{
		return getOtherItemInfo("\n", ",");
	}
	
	public string getOtherItemInfo(string prefix, string separator)
	{
		string info = prefix;
		if (info == null)
			info = string.Empty;

		if (def.charges > 1)
			info += "Charges: "+def.charges+"\n";

		bool first = true;
		// Walks attribute ids from STRENGTH to STEALTH_ACTION inclusive, in enum order, and lists
		// each nonzero bonus truncated to an integer, so 1.7 shows as "+1".
		for (Attribute.AttributeId att = Attribute.AttributeId.STRENGTH; att <= Attribute.AttributeId.STEALTH_ACTION; att++)
		{
			float val = getModifyValue(att);
			if (val != 0)
			{
				// first records whether an attribute was written, which decides whether a
				// separator or newline comes before the next part.
				if (!first)
					info += separator;
				info += Attribute.attInfo[att].name+" +"+((int)val);
				first = false;
			}
		}
		
		if (def.hasUseEffects())
		{
			foreach (UseEffect effect in def.useEffects)
			{
				if (!first)
					info += "\n";
				info += effect.getDesc()+"\n";
			}
		}

		if (def.enhancementSlots > 0)
		{
			if (!first)
				info += "\n";
			info += "Enhancements: "+listEnhancements.Count+"/"+def.enhancementSlots+"\n";
		}
		
		return info;
	}
	
	public float getModifyValue(Attribute.AttributeId attId)
	{
		modifyValueScratch = 0;
		// Adds the definition's bonus for the attribute, then each enhancement's bonus; a
		// definition whose attEffects is null contributes nothing.
		if (def.attEffects != null && def.attEffects.ContainsKey(attId))
			modifyValueScratch += def.attEffects[attId].amount;
		
		if (listEnhancements.Count > 0)
		{
			foreach (ItemEnhancement e in listEnhancements)
			{
				if (e.defSrc.attEffects.ContainsKey(attId))
					modifyValueScratch += e.defSrc.attEffects[attId].amount;
			}
		}
		return modifyValueScratch;
	}
}
