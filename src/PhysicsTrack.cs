using UnityEngine;
using System;
using System.Collections.Generic;

public class PhysicsTrack : MonoBehaviour 
{
	public float activateForce = 10;
	public Transform[] track;
	
	
	protected List<Transform> listTrack = new List<Transform>();
	protected int currentIndex = 0;
	protected Transform myTransform;
	protected bool follow = false;
	
	void Awake()
	{
		myTransform = this.transform;
		for (int i=0; i<track.Length; i++)
		{
			listTrack.Add (track[i]);
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	void onActivate()
	{
		print ("Activate " + this.gameObject.name);
		
		if (track.Length < 2) {
			follow = false;
			return;
		}
		
		currentIndex = calcCurrentTrackStart();
		
		// finished?
		if (currentIndex == track.Length-1) {
			follow = false;
			return;
		}
		
		// so if we're starting from 3 we'll be going to four
		Vector3 dir = track[currentIndex+1].position - track[currentIndex].position;
		GetComponent<Rigidbody>().AddForce(dir.normalized * activateForce, ForceMode.Impulse);
		
		follow = true;
	}
	
	protected int calcCurrentTrackStart()
	{
		for (int i=0; i<track.Length-1; i++)
		{
			// distance to starting position
			float startDistance = Vector3.Distance(track[i].position, myTransform.position);
			// distance to Track position
			float trackDistance = Vector3.Distance(track[i].position, track[i+1].position);
			
			// if we're closer to start than the stop point then start is our current track point
			if (startDistance < trackDistance) {
				return i;
			}
		}
		
		// otherwise we're at the end of the track
		return track.Length-1;
	}
	
	void FixedUpdate()
	{
		if (!follow) {
			return;
		}
		
		currentIndex = calcCurrentTrackStart();
		
		// are we finished?
		if (currentIndex == track.Length-1) {
			follow = false;
			return;
		}
		
		// we have two positions
		// we need to head from one to the other
		Vector3 dir = track[currentIndex+1].position - track[currentIndex].position;
		dir.y = 0;
		dir.Normalize();
		
		// actual move dir
		Vector3 moveDir = GetComponent<Rigidbody>().velocity.magnitude * dir;
		Vector3 actualDir = GetComponent<Rigidbody>().velocity;
		actualDir.y = 0;
		actualDir.Normalize();
		
		GetComponent<Rigidbody>().AddForce(dir * Time.fixedDeltaTime);
	}
}
