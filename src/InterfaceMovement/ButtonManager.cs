/*
 * Moves focus between Buttons when a direction is newly pressed on the active device. It follows
 * the focused button's neighbour link for that direction and ignores null links.
 */
using UnityEngine;


namespace InterfaceMovement 
{
	public class ButtonManager : MonoBehaviour
	{
		public Button focusedButton;

		
	    /// <summary>
	    /// StateThreshold is a static setting, so this raises it for every two-axis control, not
	    /// just the ones this manager reads.
	    /// </summary>
	    void Awake()
	    {
			// A higher value makes InControl respond slower as you move the analog stick,
			// as a workaround for gamepads that have a terrible neutral position and are hard to control.
			InControl.TwoAxisInputControl.StateThreshold = 0.7f;
	    }


		void Update()
		{
			var inputDevice = InControl.InputManager.ActiveDevice;

			// The four checks run in sequence, so two directions pressed in one frame move focus
			// twice, each from the updated button.
			if (inputDevice.Direction.Up.WasPressed)
			{
				MoveFocusTo( focusedButton.up );
			}

			if (inputDevice.Direction.Down.WasPressed)
			{
				MoveFocusTo( focusedButton.down );
			}		

			if (inputDevice.Direction.Left.WasPressed)
			{
				MoveFocusTo( focusedButton.left );
			}		

			if (inputDevice.Direction.Right.WasPressed)
			{
				MoveFocusTo( focusedButton.right );
			}		
		}


	    void MoveFocusTo(Button newFocusedButton)
	    {
		    if (newFocusedButton != null)
			{
				focusedButton = newFocusedButton;
			}
	    }
	}
}
