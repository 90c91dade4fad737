/*
 * Colours the cube by the first held action button, in the order Action1 to Action4, or white if
 * none is held. It also spins the cube about the world down and right axes from the active
 * device's direction control, at up to 500 degrees per second.
 */
using UnityEngine;


namespace TouchExample 
{
	public class CubeController : MonoBehaviour
	{
		void Update() 
		{
			var inputDevice = InControl.InputManager.ActiveDevice;
			
			GetComponent<Renderer>().material.color = GetColorFromActionButtons( inputDevice );
			transform.Rotate( Vector3.down,  500.0f * Time.deltaTime * inputDevice.Direction.X, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.Direction.Y, Space.World );
		}
		

		Color GetColorFromActionButtons( InControl.InputDevice inputDevice )
		{
			if ((bool) inputDevice.Action1)
			{
				return Color.green;
			}

			if ((bool) inputDevice.Action2)
			{
				return Color.red;
			}

			if ((bool) inputDevice.Action3)
			{
				return Color.blue;
			}

			if ((bool) inputDevice.Action4)
			{
				return Color.yellow;
			}
			
			return Color.white;
		}
	}
}
