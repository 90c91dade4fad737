/*
 * Base stick handler whose onStick does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class VirtualStickHandler : MonoBehaviour
{
    public virtual void onStick(VirtualStick stick)
    {

    }
}
