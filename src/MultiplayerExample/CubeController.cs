/*
 * Lets each cube follow its own device: player number N uses entry N of InputManager.Devices.
 * Without a device the cube turns translucent white. With one, action buttons set its colour, and
 * the direction control and right stick spin it.
 */
using UnityEngine;


namespace MultiplayerExample
{
	public class CubeController : MonoBehaviour
	{
		public int playerNum;


		void Update()
		{
			// Example: with two devices, playerNum 0 and 1 each get a device and playerNum 2 gets
			// null.
			var inputDevice = InControl.InputManager.Devices.Count > playerNum ? InControl.InputManager.Devices[ playerNum ] : null;
			if (inputDevice == null)
			{
				GetComponent<Renderer>().material.color = new Color( 1.0f, 1.0f, 1.0f, 0.2f );
			}
			else
			{
				UpdateCubeWithInputDevice( inputDevice );
			}
		}
		
		
		void UpdateCubeWithInputDevice( InControl.InputDevice inputDevice ) 
		{
			// Action1 takes priority over Action2 and so on; when no button is held the colour
			// resets to white.
			if ((bool) inputDevice.Action1)
			{
				GetComponent<Renderer>().material.color = Color.green;
			}
			else
			if ((bool) inputDevice.Action2)
			{
				GetComponent<Renderer>().material.color = Color.red;
			}
			else
			if ((bool) inputDevice.Action3)
			{
				GetComponent<Renderer>().material.color = Color.blue;
			}
			else
			if ((bool) inputDevice.Action4)
			{
				GetComponent<Renderer>().material.color = Color.yellow;
			}
			else
			{
				GetComponent<Renderer>().material.color = Color.white;
			}

			transform.Rotate( Vector3.down,  500.0f * Time.deltaTime * inputDevice.Direction.X, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.Direction.Y, Space.World );

			transform.Rotate( Vector3.down,  500.0f * Time.deltaTime * inputDevice.RightStickX, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.RightStickY, Space.World );
		}
	}
}
