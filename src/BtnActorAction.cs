/*
 * Forwards a GUI element's event to an Actor's onAction, passing the element's two data fields,
 * integer and float unchanged. The actor defaults to the GameObject named Player.
 */
using UnityEngine;

public class BtnActorAction : SimpleEventHandler {
    public Actor actor=null;

	// Use this for initialization
	void Awake () {

        if(actor==null)
        {
            GameObject player = GameObject.Find("Player");
            actor = player.GetComponent <Actor>();
        }
	}
	
    public override void onEvent(SimpleGUIElement elem)
    {
        actor.onAction(elem.elemData1, elem.elemData2, elem.elemInt, elem.elemFloat);
    }

}
