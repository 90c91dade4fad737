/*
 * A wheel of options (elements) on a button: a press of the button does what the current option's elemData
 * says (WheelListener hands it to the actor's onAction). A toggle wheel steps on to its next option after each
 * press, so the button alternates between its options.
 */
using UnityEngine;

public class SelectWheel : MonoBehaviour
{
	public SimpleGUIElement[] elements;
	public bool toggle = false;
	protected int currentIndex = 0;

	public bool isToggle()
	{
		return toggle;
	}

	public SimpleGUIElement getCurrentElement()
	{
		SimpleGUIElement elem = elements[currentIndex];
		if (toggle)
		{
			currentIndex = (currentIndex + 1) % elements.Length;
		}
		return elem;
	}
}
