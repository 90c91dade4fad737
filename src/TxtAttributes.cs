/*
 * Builds a text table of the player's attributes from startAtt to endAtt inclusive, in enum order.
 * Each entry is a name, tabCountToNumber tabs and the value.
 */
using UnityEngine;
using System.Text;

public class TxtAttributes : SimpleEventHandler
{
	public Attribute.AttributeId startAtt;
	public Attribute.AttributeId endAtt;

	public int tabCountToText = 2;
	public int tabCountToNumber = 2;
	public int attributesPerRow = 2;
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		StringBuilder sb = new StringBuilder();
		
		int index = 0;
		for (Attribute.AttributeId id = startAtt; id <= endAtt; id++, index++)
		{
			sb.Append(Attribute.attInfo[id].name);
			for (int j = 0; j < tabCountToNumber; j++) sb.Append("\t");
			sb.Append((GameActorPlayer.instance.attMgr.getAttributeValueInt(id)));
			
			// A newline ends each full row; tabCountToText tabs separate entries within a row.
			// With 3 attributes and 2 per row the text is "A\t\t1\t\tB\t\t2\nC\t\t3\t\t".
			if ((index + 1) % attributesPerRow == 0)
			{
				sb.Append("\n");
			}
			else
			{
				for (int j = 0; j < tabCountToText; j++) sb.Append("\t");
			}
		}
		
		elem.getTextElement().setText(sb.ToString());
	}
}
