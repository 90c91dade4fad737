/*
 * A GUI element that shows one 3D object (an inventory item's gui prefab, a lock, a reward): setObject parents
 * the object under the element on the element's GUI layer and takes its renderer, whose bounds give the
 * element's screen rect (what containers hit-test when a tile is tapped). setObject(null) empties it. An object
 * already set in the scene is taken at init. setHightlight tints the object to mark it (equipped items).
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleObject")]
public class SimpleObject : SimpleGUIElement
{
	public GameObject myObject = null;
	public Color colorHilight = new Color(0.5f, 1f, 0.5f, 1f);
	protected Renderer myRenderer = null;
	protected bool isHilighted = false;

	public override void init()
	{
		if (initialized)
			return;

		base.init();

		SimpleGUI.instance.addElement(this, false);

		if (myObject != null)
			setObject(myObject);
	}

	public void setObject(GameObject obj)
	{
		myObject = obj;
		if (obj == null)
		{
			myRenderer = null;
			calcScreenRect();
			return;
		}

		GameUtil.setActiveRecursively(obj.transform, true);
		obj.transform.parent = myTransform;
		obj.transform.localPosition = Vector3.zero;
		GameUtil.setLayerRecursively(obj, SimpleGUI.instance.guiBaseLayer + guiLayer);

		myRenderer = obj.GetComponentInChildren<Renderer>();
		if (myRenderer != null)
		{
			myRenderer.enabled = isEnabled;
		}
		setHightlight(isHilighted);
		updatePosition();
	}

	public void setHightlight(bool b)
	{
		isHilighted = b;
		if (myRenderer != null)
		{
			myRenderer.material.color = b ? colorHilight : Color.white;
		}
	}

	public override void onShow()
	{
		if (myRenderer != null)
		{
			myRenderer.enabled = true;
		}
		calcScreenRect();
	}

	public override void onHide()
	{
		if (myRenderer != null)
		{
			myRenderer.enabled = false;
		}
	}

	public override void calcScreenRect()
	{
		if (myRenderer == null)
		{
			screenLL = Vector2.zero;
			screenUR = Vector2.zero;
			r.Set(0, 0, 0, 0);
			return;
		}
		Bounds bounds = myRenderer.bounds;
		screenLL = (Vector2)myCam.WorldToScreenPoint(bounds.min);
		screenUR = (Vector2)myCam.WorldToScreenPoint(bounds.max);
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
	}

	public override Vector2 getWorldSize()
	{
		if (myRenderer == null)
			return Vector2.zero;
		return new Vector2(myRenderer.bounds.size.x, myRenderer.bounds.size.y);
	}

	public override Bounds getWorldBounds()
	{
		if (myRenderer == null)
			return new Bounds();
		return myRenderer.bounds;
	}
}
