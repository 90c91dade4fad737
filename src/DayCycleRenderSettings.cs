using UnityEngine;

public class DayCycleRenderSettings : GameBehaviour {
	
	public Color[] fogColors;
	public Color[] ambientColors;
	protected float tDay;
	protected Color[] fogColorSet;
	protected Color[] ambientColorSet;
	
	// Use this for initialization
	void Awake () {
		if(GameMgr.instance == null)
		{
			return;
		}
		
		if(fogColors.Length > 0)
		{
			fogColorSet = DayCycleUtil.createColorSet(RenderSettings.fogColor, fogColors);
		}
		
		if(ambientColors.Length > 0)
		{
			ambientColorSet = DayCycleUtil.createColorSet(RenderSettings.ambientLight, ambientColors);
		}
		
		GameMgr.registerGameBehaviour(this);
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
		if(fogColorSet != null)
		{
			//blend between
			RenderSettings.fogColor = DayCycleUtil.calcColor(tDay, fogColorSet);
		}
		
		if(ambientColorSet != null)
		{
			//blend between
			RenderSettings.ambientLight = DayCycleUtil.calcColor(tDay, ambientColorSet);
		}
	}
}
