/*
 * Cross-fades a renderer's material between a loop of textures over the day. Awake wraps the
 * textures with startTexture at both ends. Each update picks the bucket for the day fraction and
 * binds that bucket's two textures to _MainTex and _MainTex2, but only when the bucket changes; it
 * always sets _Blend to the position within the bucket.
 */
using UnityEngine;

public class DayCycleTexture : GameBehaviour {
	
	public Texture startTexture;
	
	public Texture[] textures;
	
	protected int currentIndex;
	protected int lastIndex;
	protected float tDay;
	protected Texture[] textureSet;
	protected Color c;
	
	// Use this for initialization
	void Awake () {
		if(GameMgr.instance == null)
		{
			return;
		}
		
		//create texture set for blend system.  index1, index1+1
		if(textures.Length > 0)
		{
			textureSet = DayCycleUtil.createTextureSet(startTexture, textures);
			// -1 matches no bucket, so the first update always binds textures.
			lastIndex = -1;
		}
		
		GameMgr.registerGameBehaviour(this);
	}
	
	void Start () {
	}
	
	void OnDisable()
	{
		GetComponent<Renderer>().material.mainTexture = startTexture;
	}
	
	public override void onGameInit(InitLevel initLevel)
	{
		//the true final init level, all applicable HP data has been loaded
		if(initLevel == InitLevel.THREE)
		{
			updateCycle();
		}
	}
	
	public override void onGameLoad()
	{
		updateCycle();
	}
	
	public override void onGameTick()
	{
		updateCycle();
	}
	
	protected void updateCycle()
	{
		tDay = MyGameMgr.getPercentDay();
		
		if(textureSet != null)
		{
			// calcCurrentIndex clamps to Length-2, so currentIndex+1 stays a valid index into
			// textureSet.
			currentIndex = DayCycleUtil.calcCurrentIndex(tDay, textureSet.Length-1);
			
			if(lastIndex != currentIndex)
			{
				lastIndex = currentIndex;
				GetComponent<Renderer>().material.SetTexture("_MainTex", textureSet[currentIndex]);
				GetComponent<Renderer>().material.SetTexture("_MainTex2", textureSet[currentIndex+1]);
			}
			GetComponent<Renderer>().material.SetFloat("_Blend", DayCycleUtil.calcCurrentIndexRatio(tDay, textureSet.Length - 1));
		}
	}
}
