/*
 * Plain data pairing an attribute id with the value a talent modifies it by.
 */
using UnityEngine;

// A passive talent attribute modifier
public class TalentEffect {
	public Attribute.AttributeId attId;
	public float modValue;

	public TalentEffect() {
	}
}
