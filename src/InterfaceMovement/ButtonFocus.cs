/*
 * Slides this object toward the parent ButtonManager's focused button at 10 units per second,
 * every frame.
 */
using UnityEngine;


namespace InterfaceMovement 
{
	public class ButtonFocus : MonoBehaviour
	{
		void Update()
		{
			var buttonManager = transform.parent.GetComponent<ButtonManager>();
			var buttonPos = buttonManager.focusedButton.transform.position;

			transform.position = Vector3.MoveTowards( transform.position, buttonPos, Time.deltaTime * 10.0f );
		}
	}
}
