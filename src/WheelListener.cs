/*
 * On a wheel event, forwards the current element's data fields from the SelectWheel on the same
 * object to actor.onAction. The same call is made whether or not the wheel is a toggle.
 */
using UnityEngine;

public class WheelListener : SimpleEventHandler
{
	public GameActor actor;
	
	protected SelectWheel myWheel;
	
	void Awake()
	{
		// With no actor assigned, the GameActorPlayer on the object named "Player" is used. This
		// needs that object to exist when Awake runs.
		if (actor == null)
		{
			GameObject player = GameObject.Find ("Player");
			actor = player.GetComponent<GameActorPlayer>();
		}
		
		myWheel = GetComponent<SelectWheel>();
	}
	
	public override void onEvent(SimpleGUIElement elem)
	{
		if (myWheel.isToggle())
		{
			SimpleGUIElement e = myWheel.getCurrentElement();
			
			actor.onAction(e.elemData1, e.elemData2, e.elemInt, e.elemFloat);
		}
		else
		{
			SimpleGUIElement e = myWheel.getCurrentElement();

			actor.onAction(e.elemData1, e.elemData2, e.elemInt, e.elemFloat);
		}
	}
}
