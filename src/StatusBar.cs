/*
 * Animated bar whose fill comes from getPercent, which subclasses override. A coroutine started by
 * init moves the displayed value toward the target by 2 points per frame and scales the quad
 * between offsetZero and offsetFull. The bar fades in whenever the value changes and fades out
 * once showDuration seconds pass without a change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatusBar : MonoBehaviour
{
	public float offsetZero;
	public bool isLeftToRight = false;
	public SimpleQuad quadBackground;
	protected bool visible = false;
	protected SimpleQuad quad;
	protected int displayedPercent;
	protected float total;
	protected Vector2 meshScale;
	protected float timeNextHide;
	protected float fadeTime = 1f;
	public float offsetFull = 1f;
	public float showDuration = 5f;
	public int varPercent;
	bool increase = false;
	
	void Start ()
	{
		init();
	}

	/// <summary>
	/// total is the span of the fill range. displayedPercent starts at 1 so the first loop pass
	/// sees a difference and animates up to the first real value.
	/// </summary>
	protected void init()
	{
		quad = GetComponent<SimpleQuad>();
		
		total = offsetFull - offsetZero;
		
		varPercent = 100;
		
		displayedPercent = 1;

		StartCoroutine (doUpdateStatus ());
	}

	public virtual int getPercent()
	{
		return 100;
	}

	public void forceReset()
	{
		displayedPercent = 0;
	}

	/// <summary>
	/// The first frame is skipped before polling starts. The target is clamped to 0–100, and each
	/// step of 2 is clamped so it cannot overshoot: 97 to 100 goes 99, then 100. The x scale is
	/// offsetZero + percent × total: with 0.1 and 1, 50% gives 0.1 + 0.5 × 0.9 = 0.55. While
	/// nothing changes, the loop polls every 0.5 s and asks to hide.
	/// </summary>
	protected IEnumerator doUpdateStatus()
	{
		yield return null;
				
		visible = true;
		while (true)
		{
			varPercent = getPercent();
			
			if (varPercent < 0)
			{
				varPercent = 0;
			}
			else if (varPercent > 100)
			{
				varPercent = 100;
			}
			
			if (varPercent != displayedPercent)
			{
				setVisible (true);
				if (varPercent > displayedPercent)
				{
					displayedPercent += 2;
				
					if (displayedPercent > varPercent)
					{
						displayedPercent = varPercent;
					}
				}
				else
				{
					displayedPercent -= 2;
				
					if (displayedPercent < varPercent)
					{
						displayedPercent = varPercent;
					}
				}
				
				meshScale.y = 1;
				
				float percent = displayedPercent * 0.01f;
				meshScale.x = offsetZero + (percent * total);
				if (isLeftToRight)
				{
					quad.meshScaleParametricLeftToRight(meshScale);
				}
				else
				{
					quad.meshScaleParametric(meshScale);
				}
			
				yield return null;
			}
			else
			{
				setVisible(false);

				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	/// <summary>
	/// Jumps straight to the clamped current value with no animation and no change to visibility.
	/// </summary>
	public void updateStatusImmediate()
	{
		varPercent = getPercent();
		
		if (varPercent < 0)
		{
			varPercent = 0;
		}
		if (varPercent > 100)
		{
			varPercent = 100;
		}
		
		displayedPercent = varPercent;
		
		meshScale.y = 1;
		
		float percent = displayedPercent * 0.01f;
		meshScale.x = offsetZero + (percent * total);
		if (isLeftToRight)
		{
			quad.meshScaleParametricLeftToRight(meshScale);
		}
		else
		{
			quad.meshScaleParametric(meshScale);
		}
	}

	/// <summary>
	/// Showing pushes the hide deadline showDuration seconds ahead. Hiding only takes effect once
	/// Time.time reaches that deadline. The fades are started and stopped by name, so the opposite
	/// fade is stopped first.
	/// </summary>
	protected void setVisible(bool b)
	{
		if (showDuration < 0) { return; } // never hides
		if (quad.isEnabled == false) { return; }

		if (b)
		{
			timeNextHide = Time.time + showDuration;

			if (visible == false)
			{
				StopCoroutine("fadeOut");
				StartCoroutine ("fadeIn");
			}
			
			visible = b;
		}
		else if (Time.time >= timeNextHide)
		{
			if (visible == true)
			{
				StopCoroutine("fadeIn");
				StartCoroutine ("fadeOut");
			}
			
			visible = b;
		}
	}
	
	/// <summary>
	/// Alpha rises from 0 to 1 over fadeTime (1 s by default). The bar's full colour, including
	/// RGB, is also copied to the background quad.
	/// </summary>
	protected IEnumerator fadeIn()
	{
		float timeElapsed = 0;
		bool done = false;
		float t;
		Color c;
		
		while (done == false)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed / fadeTime;
			
			if (t >= 1)
			{
				t = 1;
				done = true;
			}
			
			c = quad.color;
			c.a = Mathf.Lerp (0, 1f, t);
			quad.setColor(c);

			quad.updateMesh();

			if (quadBackground != null)
			{
				quadBackground.setColor(c);
				quadBackground.updateMesh();
			}
			
			yield return null;
		}
	}
		
	protected IEnumerator fadeOut()
	{
		float timeElapsed = 0;
		bool done = false;
		float t;
		Color c;
		
		while (done == false)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed / fadeTime;
			
			if (t >= 1)
			{
				t = 1;
				done = true;
			}
			
			c = quad.color;
			c.a = Mathf.Lerp (1, 0f, t);
			quad.setColor(c);

			quad.updateMesh();

			if (quadBackground != null)
			{
				quadBackground.setColor (c);
				quadBackground.updateMesh();
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Returns a value one step above or below varPercent and reverses direction at 0 and 100,
	/// giving a ping-pong sweep.
	/// </summary>
	protected int getTestPercent()
	{
		if (increase)
		{
			if (varPercent < 100)
			{
				return (varPercent + 1);
			}
			else
			{
				increase = false;
				return (varPercent);
			}
		}
		else
		{
			if (varPercent > 0)
			{
				return (varPercent - 1);
			}
			else
			{
				increase = true;
				return (varPercent);
			}
		}	
	}
}
