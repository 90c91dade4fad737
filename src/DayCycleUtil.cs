/*
 * Builds the looping value tables used by the day-cycle components and samples them. Each create
 * method returns start, then the others, then start again, two entries longer than the input, so
 * the cycle ends where it begins. The calc methods split tDay from 0 to 1 into Length-1 equal
 * buckets and interpolate inside the bucket that tDay falls in.
 */
using UnityEngine;

public class DayCycleUtil {

	public static Color[] createColorSet(Color startColor, Color[] otherColors)
	{
		int l = 2+otherColors.Length;
		Color[] c = new Color[l];
		
		c[0] = startColor;
		for(int i=0; i<otherColors.Length; i++)
		{
			c[i+1] = otherColors[i];
		}
		c[l-1] = startColor;
		
		return c;
	}
	
	/// <summary>
	/// Example: a four-entry set has 3 buckets of 1/3, and tDay 0.5 gives index 1 and ratio 0.5,
	/// halfway between entries 1 and 2. The clamp keeps i+1 in range when tDay reaches 1.
	/// </summary>
	public static Color calcColor(float tDay, Color[] colorSet)
	{
		int buckets = colorSet.Length-1;
		//size of a sub bucket
		float fill = 1f/buckets;
		//the index we're in
		int i = (int)(tDay/fill);
		i = Mathf.Clamp(i, 0, colorSet.Length - 2);
		
		return Color.Lerp(colorSet[i],colorSet[i+1],(tDay%fill)/fill);
	}
	
	public static float[] createFloatSet(float startValue, float[] otherValues)
	{
		int l = 2+otherValues.Length;
		float[] c = new float[l];
		
		c[0] = startValue;
		for(int i=0; i<otherValues.Length; i++)
		{
			c[i+1] = otherValues[i];
		}
		c[l-1] = startValue;
		
		return c;
	}
	
	public static float calcFloat(float tDay, float[] valueSet)
	{
		int buckets = valueSet.Length-1;
		//size of a sub bucket
		float fill = 1f/buckets;
		//the index we're in
		int i = (int)(tDay/fill);
		i = Mathf.Clamp(i, 0, valueSet.Length - 2);
		
		return Mathf.Lerp(valueSet[i],valueSet[i+1],(tDay%fill)/fill);
	}
	
	public static Texture[] createTextureSet(Texture startTex, Texture[] otherTextures)
	{
		int l = 2+otherTextures.Length;
		Texture[] c = new Texture[l];
		
		c[0] = startTex;
		for(int i=0; i<otherTextures.Length; i++)
		{
			c[i+1] = otherTextures[i];
		}
		c[l-1] = startTex;
		
		return c;
	}
	
	public static int calcCurrentIndex(float tDay, int totalBuckets)
	{
		//size of a bucket
		float fill = 1f/totalBuckets;
		//the index we're in
		int i = (int)(tDay/fill);
		i = Mathf.Clamp(i, 0, totalBuckets - 1);
		return i;
	}
	
	public static float calcCurrentIndexRatio(float tDay, int totalBuckets)
	{
		float fill = 1f/totalBuckets;
		//return 0 1 2 .. 0 1 ..
		return (tDay%fill)/fill;
	}
}
