/*
 * Swaps every material on a renderer between its own shaders and one see-through shader, recording
 * the originals so they can be put back. Objects with no Renderer are ignored. When no shader is
 * assigned in the inspector, Awake looks it up by name. configureShaders applies one mode to every
 * instance under a game object.
 */
using UnityEngine;

public class ShaderConfig : MonoBehaviour
{
	public enum ShaderMode { NORMAL , TRANSPARENT };

	public Shader 				transparencyShader;
	
	protected ShaderMode 		currentMode;
	protected Shader[]			shaderOriginal;
	
	// Use this for initialization
	void Awake () 
	{
		if(GetComponent(typeof (Renderer)) == null)
		{
			return;
		}
		
		if(transparencyShader == null)
		{
			transparencyShader = Shader.Find("Mobile/Stealth");
		}
	}
	
	public void setMode(ShaderMode mode)
	{
		if(GetComponent(typeof (Renderer)) == null)
		{
			return;
		}
		
		// The originals are recorded once, on the first call in either mode. A later TRANSPARENT
		// call never overwrites them with the see-through shader, so NORMAL can always restore the
		// authored shaders.
		if(shaderOriginal == null)
		{
			Material[] mats = GetComponent<Renderer>().materials;
			shaderOriginal = new Shader[mats.Length];
			for(int i=0; i<mats.Length; i++)
			{
				shaderOriginal[i] = mats[i].shader;
			}
		}
		
		currentMode = mode;
		if(currentMode == ShaderMode.NORMAL)
		{
			Material[] mats = GetComponent<Renderer>().materials;
			for(int i=0; i<mats.Length; i++)
			{
				mats[i].shader = shaderOriginal[i];
			}
		}
		else if(currentMode == ShaderMode.TRANSPARENT)
		{
			Material[] mats = GetComponent<Renderer>().materials;
			for(int i=0; i<mats.Length; i++)
			{
				mats[i].shader = transparencyShader;
			}
		}
	}
	
	public static void configureShaders(GameObject obj, ShaderMode mode)
	{
        ShaderConfig[] childrenConfigs = obj.GetComponentsInChildren<ShaderConfig>();
        for (int i = 0; i < childrenConfigs.Length; i++)
        {
            ShaderConfig child = childrenConfigs[i];
			child.setMode(mode);
		}
	}
}
