/*
 * Turns objRootCull off while a collider on the player layer is inside this trigger and back on
 * when it leaves; colliders on other layers are ignored.
 */
using UnityEngine;

public class CullArea : MonoBehaviour
{
    public GameObject objRootCull;

    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
            return;

        GameUtil.setActiveState(objRootCull, false);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
            return;

        GameUtil.setActiveState(objRootCull, true);
    }
}
