/*
 * Owns a full-screen fade texture made by iTween's camera fade and fades it in or out on request,
 * switching on the GUI-texture camera first. Awake builds the fader on the GUI texture layer under
 * this object with the set pixel inset, and Start hands its GUITexture to DynamicGuiTexture. Both
 * fades report start and completion as messages to objNotify.
 */
using UnityEngine;

public class GuiFadeMgr : MonoBehaviour {
	public static GuiFadeMgr instance;
	
	public Texture2D fadeTex;
	public Rect pixelInset;
	public int texLayer = MyGameMgr.LAYER_GUI_TEXTURE;

	protected GameObject objCamGuiTexture;
	protected GameObject objFader;

	void Awake()
	{
		instance = this;
		objCamGuiTexture = GameObject.Find("CameraGuiTexture");
		objFader = iTween.CameraFadeAdd(fadeTex, 200);
		objFader.layer = texLayer;
		objFader.transform.parent = transform;
		objFader.GetComponent<GUITexture>().pixelInset = pixelInset;
		
	}
	// Use this for initialization
	void Start () {
		DynamicGuiTexture.configure(objFader.GetComponent<GUITexture>(), 0.1f);
	}
	
	public void setFadeTextureAlpha(float a)
	{
		Color c = objFader.GetComponent<GUITexture>().color;
		c.a = a;
		objFader.GetComponent<GUITexture>().color = c;
	}
	
	public void fadeIn(float delay, float time, GameObject objNotify)
	{
		enableGuiTextureCam();
		// The alpha is forced to the starting value before the tween, so a fade always begins from
		// fully opaque (in) or fully clear (out).
		setFadeTextureAlpha(1f);
		iTween.CameraFadeTo(iTween.Hash("amount", 0f, "time", time, "delay", delay, "onstart", "onFadeInStart", "onstarttarget", objNotify, "oncomplete", "onFadeInComplete", "oncompletetarget", objNotify));
	}
	public void fadeOut(float delay, float time, GameObject objNotify)
	{
		enableGuiTextureCam();
		setFadeTextureAlpha(0f);
		// Unlike fadeIn, fadeOut ignores the time scale, so it still runs while game time is
		// slowed or stopped.
		iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", time, "delay", delay, "onstart", "onFadeOutStart", "onstarttarget", objNotify, "oncomplete", "onFadeOutComplete", "oncompletetarget", objNotify, "ignoretimescale", true));
	}
	
	public void enableGuiTextureCam()
	{
		objCamGuiTexture.active = true;
	}
	public void disableGuiTextureCam()
	{
		objCamGuiTexture.active = false;
	}
}
