/*
 * Pulses a material color property back and forth between its starting value and pulseColor, each
 * half taking pulseTime seconds. It restarts from the starting color each time the component is
 * enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlowPulse : MonoBehaviour
{
	public string paramName="_GlowColor";
	public Color pulseColor=Color.white;
	public float pulseTime=1;
	protected Color defaultColor;
	protected Renderer myRend;
	
	void Awake()
	{
		myRend=GetComponent<Renderer>();
		// Reading material makes a per-renderer copy, so the pulse affects only this object.
		defaultColor=myRend.material.GetColor(paramName);
	}
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine(doPulse());
	}
	
	private IEnumerator doPulse()
	{
		myRend.material.SetColor(paramName, defaultColor);
		
		float timeElapsed=0;
		bool done=false;
		while(true)
		{
			timeElapsed=0;
			done=false;
			while(!done) {
				float t=timeElapsed/pulseTime;
				// Clamping lands the last frame exactly on the target color before the pulse turns
				// around.
				if(t>=1){
					t=1;
					done=true;
				}
				timeElapsed+=Time.deltaTime;
				myRend.material.SetColor(paramName, Color.Lerp(defaultColor, pulseColor, t));
				yield return null;
			}
			
			timeElapsed=0;
			done=false;
			while(!done) {
				float t=timeElapsed/pulseTime;
				if(t>=1){
					t=1;
					done=true;
				}
				timeElapsed+=Time.deltaTime;
				myRend.material.SetColor(paramName, Color.Lerp(pulseColor, defaultColor, t));
				yield return null;
			}
		}
	}
}
