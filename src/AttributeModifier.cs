/*
 * Something that adds to an actor's attribute values (inventory equipment, talents, temporary actor
 * bonuses); AttributeMgr sums getModifyValue over its modifiers on top of each base value.
 */
public interface AttributeModifier
{
	float getModifyValue(Attribute.AttributeId attId);
}
