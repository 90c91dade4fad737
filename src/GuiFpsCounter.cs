/*
 * Counts onFrame calls while its text is enabled, shows the count as FPS on each onUpdate and then
 * restarts the count.
 */
using UnityEngine;

public class GuiFpsCounter : GameBehaviour 
{
	protected SimpleText txt;
	protected int frameCount=0;
	

	// Use this for initialization
	void Awake () 
	{
		GameMgr.registerGameBehaviour(this, 1f);
		updateFrame = true;
		txt = GetComponent<SimpleText>();
	}
	
	public override void onFrame()
	{
		if (!txt.isEnabled) return;
		
		frameCount++;
	}
	
	public override void onUpdate()
	{
		if (!txt.isEnabled) return;
		
		txt.setText("FPS: " + frameCount);
		frameCount = 1;
	}
}
