/*
 * Drives a cube from the active device each frame. Action buttons pick its colour, and the
 * direction control and right stick spin it. The scroll wheel moves a clamped target depth that
 * the cube glides toward, and the triggers set vibration.
 */
using UnityEngine;


namespace CustomProfileExample
{
	public class CubeController : MonoBehaviour
	{
		Vector3 targetPosition; 


		void Start()
		{
			targetPosition = transform.position;
		}


		void Update() 
		{
			var inputDevice = InControl.InputManager.ActiveDevice;
			
			GetComponent<Renderer>().material.color = GetColorFromActionButtons( inputDevice );
			transform.Rotate( Vector3.down,  500.0f * Time.deltaTime * inputDevice.Direction.X, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.Direction.Y, Space.World );

			transform.Rotate( Vector3.down,  500.0f * Time.deltaTime * inputDevice.RightStickX, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.RightStickY, Space.World );

			var sw = inputDevice.GetControl( InControl.InputControlType.ScrollWheel );
			// Each scroll step shifts the target z, kept within -10 to 25; the cube moves toward
			// it at 25 units per second, and x and y stay as they were at Start.
			targetPosition.z = Mathf.Clamp( targetPosition.z + sw, -10.0f, 25.0f );
			transform.position = Vector3.MoveTowards( transform.position, targetPosition, Time.deltaTime * 25.0f );

			InControl.InputManager.ActiveDevice.Vibrate( inputDevice.LeftTrigger, inputDevice.RightTrigger );

		}


		Color GetColorFromActionButtons( InControl.InputDevice inputDevice )
		{
			// Checks run in order, so when several buttons are held the first match wins, for
			// example Action1 over Action2.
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
			
			if ((bool) inputDevice.LeftBumper)
			{
				return Color.magenta;
			}
			
			return Color.white;
		}
	}
}
