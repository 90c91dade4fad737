/*
 * Trigger volume that shows msg for duration seconds each time the player enters it, skipping
 * entries while objMustBeActive is set and inactive.
 */
using UnityEngine;

public class WorldMessage : MonoBehaviour 
{
    public string msg;
    public float duration = 3.0f;
    public GameObject objMustBeActive;


    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
        {
            return;
        }

        if (objMustBeActive != null)
        {
            if (objMustBeActive.active == false)
            {
                return;
            }
        }

        if (Util.isValid(msg))
        {
            MyGameMgr.getInstance().showMessage(msg, duration);
        }
    }
}
