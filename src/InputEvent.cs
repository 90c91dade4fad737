/*
 * Records a touch or pointer position and phase, stamped with the current game time.
 */
using UnityEngine;


public class InputEvent {

	public Vector2 pos;
	public float time;
	public TouchPhase phase;
	
	public InputEvent(Vector2 pos, TouchPhase phase){
		this.pos = pos;
		this.phase = phase;
		this.time = Time.time;		// record the time
	}
}
