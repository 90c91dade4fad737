/*
 * Fades this button's alpha toward 1 while its parent ButtonManager has it focused and toward 0.5
 * otherwise, at 3 per second. The four neighbour links tell the manager where focus moves next.
 */
using UnityEngine;


namespace InterfaceMovement 
{
	public class Button : MonoBehaviour
	{
		public Button up;
	    public Button down;
		public Button left;
		public Button right;
	    

		void Update()
		{
			var buttonManager = transform.parent.GetComponent<ButtonManager>();
			var isFocusedButton = (buttonManager.focusedButton == this);
			var color = GetComponent<Renderer>().material.color;
	        
			color.a = Mathf.MoveTowards( color.a, isFocusedButton ? 1.0f : 0.5f, Time.deltaTime * 3.0f );

			GetComponent<Renderer>().material.color = color;
		}
	}
}
