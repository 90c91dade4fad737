/*
 * Tints a set of materials over the day: Awake builds a color loop that starts and ends on
 * startColor, and each init, load or tick callback sets every material to the color interpolated
 * for the current day fraction.
 */
using UnityEngine;

public class DayCycleMaterial : GameBehaviour {
	
	public Material[] mats;
	
	public Color[] matColors;
	
	public Color startColor = Color.grey;
	
	protected float tDay;
	protected Color[] colorSet;
	protected Color c;
	
	void Awake () {
		if(GameMgr.instance == null)
		{
			return;
		}
		
		if(matColors.Length > 0)
		{
			colorSet = DayCycleUtil.createColorSet(startColor, matColors);
		}
		else
		{
			colorSet = null;
		}
		
		GameMgr.registerGameBehaviour(this);
	}
	
	void Start () {
	}
	
	/// <summary>
	/// Disabling puts every material back to startColor so the tint is not left at a mid-cycle
	/// value.
	/// </summary>
	void OnDisable()
	{
		for(int i=0; i<mats.Length; i++)
		{
			mats[i].color = startColor;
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
		if(colorSet != null)
		{
			c = DayCycleUtil.calcColor(tDay, colorSet);
			for(int i=0; i<mats.Length; i++)
			{
				mats[i].color = c;
			}
		}
	}
}
