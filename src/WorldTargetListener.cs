/*
 * Base class with empty hooks that WorldTarget calls on hit, destruction and restore.
 */
using UnityEngine;

public class WorldTargetListener : MonoBehaviour 
{
    public virtual void onWorldTargetHit()
    {
    }

    public virtual void onWorldTargetDestroy()
    {
    }

    public virtual void onWorldTargetRestore()
    {
    }
}
