/*
 * Spins the object about the world down and right axes at up to 500 degrees per second, scaled by
 * the active device's left stick.
 */
using UnityEngine;


namespace BasicExample 
{
	public class CubeController : MonoBehaviour
	{
		void Update() 
		{
			var inputDevice = InControl.InputManager.ActiveDevice;
			transform.Rotate( Vector3.down,  500.0f * Time.deltaTime * inputDevice.LeftStickX, Space.World );
		    transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.LeftStickY, Space.World );
		}
	}
}
