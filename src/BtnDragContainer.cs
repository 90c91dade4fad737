/*
 * A touch band between minRelY and maxRelY of the screen height that drags targetContainer by the
 * finger's movement. Activation notifies the SimpleEventHandlers collected from objHandler and
 * then from this GameObject. Continued touches shift the container's screen position by posDelta,
 * convert it back to GUI-relative coordinates, and lay the container out again.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/BtnDragContainer")]
public class BtnDragContainer : SimpleGUIElement
{

	public SimpleGUIContainer targetContainer;
    public float minRelY;
    public float maxRelY = 1.0f;
    protected float screenYMin;
    protected float screenYMax;
    private List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
    public GameObject objHandler = null;

    public override void init()
    {
        if (initialized) return;
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        // Handlers from objHandler come first. If objHandler is this same GameObject, each handler
        // is added, and called, twice.
        if (objHandler != null)
        {
            SimpleEventHandler[] gameObjectHandlers = objHandler.GetComponents<SimpleEventHandler>();
            foreach (SimpleEventHandler handler in gameObjectHandlers)
            {
                btnHandlers.Add(handler);
            }
        }

        SimpleEventHandler[] guiObjectHandlers = gameObject.GetComponents<SimpleEventHandler>();
        foreach (SimpleEventHandler handler in guiObjectHandlers)
        {
            btnHandlers.Add(handler);
        }

        guiLayer = -10;
        SimpleGUI.instance.addElement(this, true);
    }
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        foreach (SimpleEventHandler handler in btnHandlers)
        {
            handler.onEvent(this);
        }
        return true;
    }
    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        // Example: a container at screen (300,200) with posDelta (10,-5) moves to (310,195) before
        // being converted back to relative coordinates.
        Vector2 p = targetContainer.getCurrentScreenPos();
        p += posDelta;
        Vector2 relPos = targetContainer.screenToGui(p);
        targetContainer.setPositionGuiRelative(relPos);
        // Relayout follows the move so the container's children follow it.
        targetContainer.layout();
        return true;
    }
    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        return true;
    }
    public override bool processReleased(Vector2 pos, int fingerId)
    {
        return true;
    }
	/// <summary>
	/// Used to determine if this gui element is hiding the touch event at given location.
	/// </summary>
	/// <param name="pos"></param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public override bool isInBounds (Vector2 pos, int fingerId)// determine if this gui element is hiding the touch event at pos.
	{
		// Horizontal position is ignored. With minRelY 0.1 on a 1000-pixel screen, touches below y
		// 100 fall through to other elements.
		if(pos.y < screenYMin)
        {
			return false;
		}
		
		if(pos.y > screenYMax)
			return false;
		
		
		return true;
	}
}
