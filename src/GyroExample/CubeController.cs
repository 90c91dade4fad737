/*
 * Rotates the object from the active device's left stick. It recalibrates the gyro axis source 0.1
 * seconds after start and again whenever a touch begins.
 */
using UnityEngine;
using System.Collections;


namespace GyroExample 
{
	public class CubeController : MonoBehaviour
	{
		void Start()
		{
			StartCoroutine( CalibrateGyro() );
		}


		IEnumerator CalibrateGyro()
		{
			yield return new WaitForSeconds( 0.1f );
			InControl.UnityGyroAxisSource.Calibrate();
		}
		
	    
		void Update() 
		{
		    for (var i = 0; i < Input.touchCount; i++)
		    {
                // Each touch that began this frame triggers its own calibration, so several
                // simultaneous touches calibrate several times.
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    InControl.UnityGyroAxisSource.Calibrate();
                }
			}	

			var inputDevice = InControl.InputManager.ActiveDevice;
			transform.Rotate( Vector3.down,  500.0f * Time.deltaTime * inputDevice.LeftStickX, Space.World );
		    transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * inputDevice.LeftStickY, Space.World );
		}
	}
}
