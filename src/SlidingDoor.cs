/*
 * Slides the object upward by moveUp over timeOpen seconds in a coroutine, and back down when
 * closing. open, close and toggle set isOpen and start a move only once the previous move's time
 * has passed. Positions use world space without a parent and local space with one.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class SlidingDoor : MonoBehaviour
{
	public float timeOpen = 1; // time it takes to open
	public float moveUp = 3; // distance the door moves
	public float timeAutoClose = 7;
	
	public bool isOpen { get; set; }
	
	protected Vector3 startPos;
	protected Vector3 destPos;
	
	protected float timeLastMove;

	// Use this for initialization
	void Start ()
	{
		if (transform.parent == null) {
			startPos = transform.position;
			destPos = startPos + (moveUp * Vector3.up);
		}
		else {
			// this will fail to show proper world destination but the door will move properly
			startPos = transform.localPosition;
			destPos = startPos + (moveUp * Vector3.up);
		}
		
		// This very old time lets the first call pass isReadyToMove.
		timeLastMove = -9999;
	}
	
	public void open()
	{
		if (isReadyToMove()) {
			isOpen = true;
			if (GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().Play();
			}
			StartCoroutine(doMoveDoor());
		}
	}
	
	public void close()
	{
		if (isReadyToMove()) {
			isOpen = false;
			if (GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().Play();
			}
			StartCoroutine(doMoveDoor());
		}
	}
	
	public void toggle()
	{
		if (isReadyToMove()) {
			isOpen = !isOpen;
			if (GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().Play();
			}
			StartCoroutine(doMoveDoor());
		}
	}
	
	protected bool isReadyToMove()
	{
		// animation takes time
		if (Time.time - timeLastMove > timeOpen) {
			return true;
		}
		
		return false;
	}
	
	// update the door position
	protected IEnumerator doMoveDoor()
	{
		timeLastMove = Time.time;
		
		bool done = false;
		float timeElapsed = 0;
		while (!done)
		{
			// t is clamped on the final pass so the door lands exactly on the endpoint. With
			// timeOpen 1 and 1.02 s elapsed, t becomes 1 and the loop ends.
			float t = timeElapsed / timeOpen;
			if (t >= 1f) {
				t = 1f;
				done = true;
			}
			
			// open
			if (isOpen) {
				if (transform.parent == null) {
					transform.position = Vector3.Lerp(startPos, destPos, t);
				}
				else {
					transform.localPosition = Vector3.Lerp(startPos, destPos, t);
				}
			}
			// close
			else {
				if (transform.parent == null) {
					// Closing runs the same lerp from destPos back to startPos.
					transform.position = Vector3.Lerp(destPos, startPos, t);
				}
				else {
					transform.localPosition = Vector3.Lerp(destPos, startPos, t);
				}
			}
			
			// continue on next frame
			timeElapsed += Time.deltaTime;
			yield return null;
		}
		
		if (timeAutoClose > 0)
		{
		}
	}
}
