/*
 * When the button fires, a ray is cast from the centre of the look camera's screen, up to 50
 * units, against the activatable and friendly layers. If the hit point lies within the player's
 * activate range, the hit object receives the activate message.
 */
using UnityEngine;

public class BtnActivate : SimpleEventHandler {

    public Actor actor = null;

	void Awake()
    {

        if(actor==null)
        {
            // When no actor is assigned, it falls back to the Actor on the GameObject named
            // Player.
            GameObject player = GameObject.Find("Player");
            actor = player.GetComponent <Actor>();
        }
    }
    public override void onEvent(SimpleGUIElement elem)
    {
        int layerMask = (1 << MyGameMgr.LAYER_ACTIVATABLE) | (1 << MyGameMgr.LAYER_FRIENDLY);
        RaycastHit hit;
        Ray ray = CameraMgr.instance.cameraMode.getLookCamera().ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, CameraMgr.instance.cameraMode.getLookCamera().nearClipPlane));
        if (Physics.Raycast(ray, out hit, 50.0f, layerMask))
        {
            print("touched object: " + hit.collider.gameObject.name);
            if(hit.collider.gameObject.layer==MyGameMgr.LAYER_FRIENDLY || hit.collider.gameObject.layer == MyGameMgr.LAYER_ACTIVATABLE)
            {
                if(Vector3.Distance(hit.point, GameActorPlayer.instance.myTransform.position)<GameActorPlayer.instance.getSwipeLook().activateRange)
                {
                    // DontRequireReceiver keeps objects without an activate handler from raising
                    // an error.
                    hit.collider.gameObject.SendMessage(SwipeLook.MSG_ACTIVATE, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

}
