/*
 * Empty virtual callbacks that AnimatedButton calls at each touch phase. Subclasses override the
 * ones they need, and the button is passed in so one handler can serve several buttons.
 */
using UnityEngine;

public class AnimatedButtonHandler : MonoBehaviour
{
    public virtual void processButtonActivated(AnimatedButton btn, Vector2 pos, int fingerId)
    {
        
    }
	
    public virtual void processButtonActiveContinued(AnimatedButton btn, Vector2 pos, Vector2 posDelta, int fingerId)
    {
        
    }

	public virtual void processButtonDeactivated(AnimatedButton btn, Vector2 pos, int fingerId)
    {
        
    }

	public virtual void processButtonReleased(AnimatedButton btn, Vector2 pos, int fingerId)
    {
        
    }
}
