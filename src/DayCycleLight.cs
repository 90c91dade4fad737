/*
 * Drives a set of Unity lights through a day cycle. Awake builds looping color and intensity
 * tables from the inspector arrays and registers with GameMgr. Each init callback at level THREE,
 * each load and each tick then reads the day fraction and applies the interpolated values. The
 * base light's starting values, or the first configured value when there is no light, begin and
 * end each table, so the cycle returns to them.
 */
using UnityEngine;

public class DayCycleLight : GameBehaviour {
	
	public Light[] lights;
	
	public Color[] lightColors;
	public float[] lightIntensities;
	public float disableAtIntensity;
	
	protected float tDay;
	protected Color[] colorSet;
	protected float[] intensitySet;
	
	void Awake () {
		if(GameMgr.instance == null)
		{
			return;
		}
		
		// The base light is this object's own Light, or else the first entry of lights; its
		// current color and intensity become the start and end of the cycle.
		Light baseLight = GetComponent<Light>();
		if(baseLight == null && lights.Length > 0)
		{
			baseLight = lights[0];
		}
		
		if(lightColors.Length > 0)
		{
			colorSet = DayCycleUtil.createColorSet(baseLight != null ? baseLight.color : lightColors[0], lightColors);
		}
		else
		{
			colorSet = null;
		}
		
		//create ramp set
		if(lightIntensities.Length > 0)
		{
			intensitySet = DayCycleUtil.createFloatSet(baseLight != null ? baseLight.intensity : lightIntensities[0], lightIntensities);
		}
		
		GameMgr.registerGameBehaviour(this);
	}
	
	// Use this for initialization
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
			Color c = DayCycleUtil.calcColor(tDay, colorSet);
		
			if(GetComponent<Light>() != null)
			{
				gameObject.GetComponent<Light>().color = c;
			}
			for(int i=0; i<lights.Length; i++)
			{
				lights[i].color = c;
			}
		}
		
		//set the intensities
		if(intensitySet != null)
		{
			float f = DayCycleUtil.calcFloat(tDay, intensitySet);
			
			if(GetComponent<Light>() != null)
			{
				gameObject.GetComponent<Light>().intensity = f;
				
				// At or below the threshold the light is switched off rather than left dim, and it
				// is switched back on once the curve rises above it.
				if(f <= disableAtIntensity)
				{
					gameObject.GetComponent<Light>().enabled = false;
				}
				else
				{
					gameObject.GetComponent<Light>().enabled = true;
				}
			}
			for(int i=0; i<lights.Length; i++)
			{
				lights[i].intensity = f;
				
				if(f <= disableAtIntensity)
				{
					lights[i].enabled = false;
				}
				else
				{
					lights[i].enabled = true;
				}
			}
		}
	}
}
