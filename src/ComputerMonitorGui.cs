/*
 * Animates a screen each frame: it scrolls the material's _Interlace texture, randomly flickers an
 * optional Light and the material color around the starting intensity, and sways an optional
 * AudioSource's pitch between 0.8 and 1.2.
 */
using UnityEngine;
using System.Collections;
public class ComputerMonitorGui : MonoBehaviour
{
	public Color startColor;
	public float screenFlicker;
	public float startIntensity=1.0f;
	public float scrollSpeed=0.1f;
	protected Color initialColor;
	protected float flicker;
	protected float initialIntensity;
	protected RenderTexture renderTex;
	
	void Start()
	{
		initialColor=startColor;
		if(GetComponent<Light>()!=null)
		{
			initialIntensity=GetComponent<Light>().intensity;
		}
		else
		{
			initialIntensity=startIntensity;
		}
	}
	
	void Update()
	{
		// The Renderer is read without a null check, so this object needs one.
		if(!GetComponent<Renderer>().enabled)
		{
			return;
		}
				
		float val=Mathf.Repeat(Time.time * scrollSpeed, 1f);
		GetComponent<Renderer>().material.SetTextureOffset("_Interlace", new Vector2(0, val));
		
		float audioVal=Mathf.Sin(Time.time)*0.2f;
		
		// screen flicker
		if(screenFlicker>0)
		{
			if(Random.value>=0.7f)
			{
				// An intensity of 1 with a flicker of 0.3 gives 0.7 to 1.3, floored at 0; the
				// color is startColor scaled by that value.
				flicker=initialIntensity+Random.Range(-screenFlicker, screenFlicker);
				if(flicker<0)
				{
					flicker=0;
				}
				if(GetComponent<Light>()!=null)
				{
					GetComponent<Light>().intensity=flicker;
				}
				GetComponent<Renderer>().material.color=new Color(initialColor.r*flicker, initialColor.g*flicker, initialColor.b*flicker);
			}
		}
		
		if(GetComponent<AudioSource>()!=null)
		{
			GetComponent<AudioSource>().pitch=audioVal+1;
		}
	}
	
	public void onActivate()
	{
	}
	
	protected IEnumerator doActivate()
	{
		yield return null;
	}
}
