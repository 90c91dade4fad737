/*
 * On start, assigns clipToPlay as the clip of the Animation component on the same object, which
 * must be present.
 */
using UnityEngine;

public class AnimateGuiTime : MonoBehaviour
{
	public AnimationClip clipToPlay;

	// Use this for initialization
	void Start ()
	{
		GetComponent<Animation>().clip = clipToPlay;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
