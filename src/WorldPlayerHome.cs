/*
 * On activation, logs msg1 and msg2 (each if set) to the event log, but only while a KeyLock is
 * present and locked; otherwise it does nothing.
 */
using UnityEngine;

public class WorldPlayerHome : MonoBehaviour 
{
    public string msg1;
    public string msg2;

    protected KeyLock keyLock;

	void Start () 
	{
        keyLock = gameObject.GetComponent<KeyLock>();
    }

    public void onActivate()
    {
        if (keyLock != null && keyLock.isLocked())
        {
            if (Util.isValid(msg1))
            {
                GameEventLog.instance.onGameEvent(msg1);
            }
            if (Util.isValid(msg2))
            {
                GameEventLog.instance.onGameEvent(msg2);
            }
        }
    }
}
