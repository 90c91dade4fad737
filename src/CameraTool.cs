/*
 * Mouse orbit for a previewed object: while the left button is held, horizontal mouse motion spins
 * objTarget about world up and vertical motion tilts it about world x. The rotation is applied
 * before the button checks, so the press frame only records the start position.
 */
using UnityEngine;

public class CameraTool : MonoBehaviour
{
	public GameObject objTarget;

	protected bool pan = false;

    protected Vector2 lastTouchPosMouse;

    public bool enableNavigation;

    private void Start()
	{
	}

	////////////////////////////////////////////////////////////////////////////
	private void Update()
	{
		if (objTarget == null)
		{
			return;
		}
        if(!enableNavigation)
        {
            return;
        }

		if (pan)
		{
            Vector2 posCur = Input.mousePosition;
            Vector2 posDif = posCur - lastTouchPosMouse;
            lastTouchPosMouse = Input.mousePosition;
            // A 10-pixel move to the right in a 0.02-second frame turns the object by -6 degrees
            // about world up.
            objTarget.transform.Rotate(0f, posDif.x * Time.deltaTime * -30, 0, Space.World);
            objTarget.transform.Rotate(posDif.y * Time.deltaTime * 30, 0, 0, Space.World);
        }

		// Left mouse down - pan
        if (Input.GetMouseButtonDown(0))
		{
			pan = true;
            lastTouchPosMouse = Input.mousePosition;
		}
        if (Input.GetMouseButtonUp(0))
			pan = false;
	}
}
