/*
 * Sets every animation state on this object's Animation component to animSpeed at start, leaving
 * the default 1.0 untouched.
 */
using UnityEngine;

public class AnimationConfig : MonoBehaviour 
{
    public float animSpeed = 1.0f;

    void Start()
    {
        if (animSpeed != 1.0f)
        {
            Animation anim = GetComponent<Animation>();

            foreach (AnimationState state in anim)
            {
                state.speed = animSpeed;
            }
        }
    }
}
