using UnityEngine;

public class DayCycleMaterialGlow : GameBehaviour {
	
	public Material[] mats;
	
	public Color[] matColorsGlow;
	
	public Color startColorGlow = Color.black;
	
	protected float tDay;
	protected Color[] colorSetGlow;
	protected Color c;
	
	// Use this for initialization
	void Awake () {
		if(GameMgr.instance == null)
		{
			return;
		}
		
		if(matColorsGlow.Length > 0)
		{
			colorSetGlow = DayCycleUtil.createColorSet(startColorGlow, matColorsGlow);
		}
		else
		{
			colorSetGlow = null;
		}
		
		GameMgr.registerGameBehaviour(this);
	}
	
	void Start () {
	}
	
	void OnDisable()
	{
		for(int i=0; i<mats.Length; i++)
		{
			mats[i].SetColor("_GlowColor",startColorGlow);
		}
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
		
		//lock and load all the colors ... be cool.
		if(colorSetGlow != null)
		{
			c = DayCycleUtil.calcColor(tDay, colorSetGlow);
			for(int i=0; i<mats.Length; i++)
			{
				mats[i].SetColor("_GlowColor",c);
			}
		}
	}
}
