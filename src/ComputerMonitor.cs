/*
 * Animates a screen each frame while its Renderer is enabled: it scrolls the material's _Interlace
 * texture vertically, randomly flickers the brightness of an optional Light and of the material
 * color, and sways an optional AudioSource's pitch.
 */
using UnityEngine;
using System.Collections;
public class ComputerMonitor : MonoBehaviour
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
		if(GetComponent<Renderer>()==null)
		{
			return;
		}
		if(!GetComponent<Renderer>().enabled)
		{
			return;
		}
				
		// Repeat wraps the offset into 0 to 1; at 25 seconds with speed 0.1 it is 0.5.
		float val=Mathf.Repeat(Time.time * scrollSpeed, 1f);
		GetComponent<Renderer>().material.SetTextureOffset("_Interlace", new Vector2(0, val));
		
		// The sine scaled by 0.2 keeps the pitch set below between 0.8 and 1.2.
		float audioVal=Mathf.Sin(Time.time)*0.2f;
		
		// screen flicker
		if(screenFlicker>0)
		{
			// Roughly three frames in ten change the brightness; the others keep the last value.
			if(Random.value>=0.7f)
			{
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
