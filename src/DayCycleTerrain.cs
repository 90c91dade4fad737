using UnityEngine;

public class DayCycleTerrain : GameBehaviour {
	
	public Material terrainMat;
	
	public Color[] terrainColors;
	
	public Color startColor;
	
	protected float tDay;
	protected Color[] colorSet;
	
	void Awake () {
		if(GameMgr.instance == null)
		{
			return;
		}
		
		if(terrainColors.Length > 0)
		{
			colorSet = DayCycleUtil.createColorSet(startColor, terrainColors);
		}
		else
		{
			colorSet = null;
		}
		
		GameMgr.registerGameBehaviour(this);
	}
	
	void Start () {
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
		if(colorSet != null)
		{
			//blend between
			terrainMat.color = DayCycleUtil.calcColor(tDay, colorSet);
		}
	}
}
