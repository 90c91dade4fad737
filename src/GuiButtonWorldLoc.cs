/*
 * On start, labels the button with its location's text when that location exists, tints it white
 * and registers it with the 3D world map.
 */
using UnityEngine;

public class GuiButtonWorldLoc : MonoBehaviour
{
	public string locationId;

	public MeshRenderer btnMesh;

	private void Start()
	{
		LocationDef locationDef = LocationDefMgr.getLocationDef(this.locationId);
		TextMesh textMesh = base.GetComponent<TextMesh>();
		if (locationDef != null)
		{
			textMesh.text = locationDef.getText();
		}
		base.GetComponent<Renderer>().material.color = Color.white;
		GuiMapWorld3D.instance.addWorldLocButton(this);
	}
}
