/*
 * Keeps a character's attributes keyed by id, plus one list of modifiers that applies to all of
 * them. Each value query passes that whole list to the stored attribute. A missing attribute reads
 * as a neutral default, 0 or a factor of 1, rather than failing. setAttribute creates attributes
 * on demand. saveData and loadData flatten them into a DataTable under indexed keys, together with
 * the unspent point count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AttributeMgr : MonoBehaviour
{
	public static string PROP_ATTRIBUTE_COUNT = "AttributeCount";
	public static string PROP_ATTRIBUTE_POINTS_TO_SPEND = "AttributePointsToSpend";
	
	protected string attMgrId;
	public int attributePointsToSpend;
	
	/// <summary>
	/// Holds at most one attribute per id, because setAttribute reuses an existing entry instead of
	/// adding a second one.
	/// </summary>
	protected Dictionary<Attribute.AttributeId,Attribute> atts = new Dictionary<Attribute.AttributeId, Attribute>();
	/// <summary>
	/// Every value query passes this entire list, so adding one modifier can change the reading of
	/// any attribute held here.
	/// </summary>
	protected List<AttributeModifier> modifiers = new List<AttributeModifier>();
	
			
	void Awake () 
	{
	}
	
	void Start ()
	{
	}
	
	public void setId(string s)
	{
		attMgrId = s;
	}
	
	/// <summary>
	/// Creates the attribute only when the id is absent, then sets the base in either case, so
	/// repeated calls overwrite the base of the same entry.
	/// </summary>
	public void setAttribute(Attribute.AttributeId attId, float baseVal)
	{
		Attribute att = getAttribute(attId);
		if (att == null)
		{
			att = new Attribute(attId, baseVal);
			atts[attId] = att;
		}
		
		att.setBase(baseVal);
	}

	
	public Attribute getAttribute(Attribute.AttributeId attId)
	{
		return getAttribute(attId, false);
	}
	
	/// <summary>
	/// With create set, a missing id is added with base 0 and then returned, so the result is not
	/// null; without it, a missing id gives null.
	/// </summary>
	public Attribute getAttribute(Attribute.AttributeId attId, bool create)
	{
		Attribute att = null;
		if (atts.TryGetValue(attId, out att))
		{
			return att;
		}
		else if (create)
		{
			setAttribute(attId, 0.0f);
			return atts[attId];
		}
		else
		{
			return null;
		}
	}
	
	public float getAttributeValue(Attribute.AttributeId attId)
	{
		Attribute val = null;
		if (atts.TryGetValue(attId, out val))
		{
			return val.getValue(modifiers);
		}
		else
		{
			return 0.0f;
		}
	}
	
	/// <summary>
	/// Treats the value as a percent bonus and turns it into a multiplier: 25 gives (25+100)*0.01 =
	/// 1.25 and -50 gives 0.5, while a missing attribute gives 1, meaning no change.
	/// </summary>
	public float getAttributeValueAsPercentFactor(Attribute.AttributeId attId)
	{	
		Attribute val = null;
		if (atts.TryGetValue(attId, out val))
		{
			float ret = val.getValue(modifiers);
			
			// convert percent number to a factor affecting all base things
			// NOTE: if outside increments by 100, then 100 should become 2
			ret += 100.0f;
			ret *= 0.01f;
			
			return ret;
		}
		else
		{
			return 1.0f;
		}
	}
	
	
	public float getAttributeValueAsPercentFactorNegative(Attribute.AttributeId attId)
	{	
		Attribute val = null;
		if (atts.TryGetValue(attId, out val))
		{
			// The sign is flipped before the same conversion, so 25 gives (-25+100)*0.01 = 0.75, a
			// reduction.
			float ret = -val.getValue(modifiers);
			
			// convert percent number to a factor affecting all base things
			// NOTE: if outside increments by 100, then 100 should become 2
			ret += 100.0f;
			ret *= 0.01f;
			
			return ret;
		}
		else
		{
			return 1.0f;
		}
	}
	
	
	// 1 = 1%
	public float getAttributeValueAsPercent(Attribute.AttributeId attId)
	{	
		Attribute val = null;
		if (atts.TryGetValue(attId, out val))
		{
			float ret = val.getValue(modifiers);
	
			// Only scales by 0.01, without the +100 offset the factor methods add, so 150 gives
			// 1.5.
			ret *= 0.01f;
			
			return ret;
		}
		else
		{
			return 0.0f;
		}
	}
	
	
		
	public int getAttributeValueInt(Attribute.AttributeId attId)
	{
		Attribute val = null;
		if (atts.TryGetValue(attId, out val))
		{
			// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
			return(int) val.getValue(modifiers);
		}
		else
		{
			return 0;
		}
			
	}
	
	public void addModifier(AttributeModifier attMod)
	{
		// Adding the same modifier twice is ignored, so a single removeModifier call takes it out.
		if (!modifiers.Contains(attMod))
		{
			modifiers.Add(attMod);
		}
	}
	
	public void removeModifier(AttributeModifier attMod)
	{
		modifiers.Remove(attMod);
	}
	
	protected string getDataId(int index, string suffix)
	{
		// Gives keys such as "Att.3.val" for the fourth saved attribute.
		return "Att." + index + "." + suffix;	
	}
	
	/// <summary>
	/// Writes the count, then for each attribute its id as an int, its base value and its progress
	/// under indices 0 to count-1, in dictionary enumeration order; modifiers are not written.
	/// </summary>
	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_ATTRIBUTE_POINTS_TO_SPEND, attributePointsToSpend);
		
		dt.setInt(PROP_ATTRIBUTE_COUNT, atts.Count);
		
		int count = 0;
		
		foreach (KeyValuePair<Attribute.AttributeId,Attribute> pair in atts)
		{
			dt.setInt(getDataId(count, "id"), (int)pair.Key);
			dt.setFloat(getDataId(count, "val"), pair.Value.getBaseValue());
			dt.setFloat(getDataId(count, "prog"), pair.Value.getProgress());
			count++;
		}
	}
	
	/// <summary>
	/// Reads back the layout saveData writes, and missing entries fall back to id 0 and zeros.
	/// Attributes already present but absent from the table are kept, since nothing is cleared
	/// first.
	/// </summary>
	public void loadData(DataTable dt)
	{
		attributePointsToSpend = dt.getInt(PROP_ATTRIBUTE_POINTS_TO_SPEND);
		
		int count = dt.getInt(PROP_ATTRIBUTE_COUNT, 0);
			
		for (int i=0; i < count;i++)
		{
			Attribute.AttributeId attId = (Attribute.AttributeId)dt.getInt(getDataId(i, "id"), 0);
			float val = dt.getFloat(getDataId(i, "val"), 0.0f);
			float prog = dt.getFloat(getDataId(i, "prog"), 0.0f);
	
			setAttribute(attId, val);
			// Cannot be null here, because setAttribute has just added this id.
			getAttribute(attId).setProgress(prog);
		}
	}
}
