/*
 * Flips a container between shown and hidden each time an element fires an event; with no
 * container set, it does nothing.
 */
using UnityEngine;

public class ToggleButton : SimpleEventHandler
{
    public SimpleGUIContainer targetGUIContainer;

    // Use this for initialization
    void Start()
    {
    }

    public override void onEvent(SimpleGUIElement elem)
    {
        if (targetGUIContainer == null)
        {
            return;
        }

        if (targetGUIContainer.isEnabled)
        {
            targetGUIContainer.hide(false);
        }
        else
        {
            targetGUIContainer.show(false);
        }
    }
}
