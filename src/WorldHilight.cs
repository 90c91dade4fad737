using UnityEngine;

/// <summary>
/// Shows a pooled particle highlight on activatable objects while the player is within hilightRange
/// and no cutscene runs. It is removed on scene change.
/// </summary>
public class WorldHilight : GameBehaviour
{
	protected GameObject objHilight;
	
	public float hilightRange=5;

	/// <summary>
	/// Write-only. True takes a pooled object only if none is held, and false returns it, so
	/// repeated writes do nothing.
	/// </summary>
	protected bool showHilight
	{
		set {
			if(value) {
				if(objHilight == null) {
					objHilight = ObjectPoolMgr.instance.retrieveAutoObject("particles/hilight");
					objHilight.transform.position = transform.position;
				}
			}
			else {
				//remove
				if(objHilight != null) {
					ObjectPoolMgr.instance.returnObject(objHilight);
					objHilight=null;
				}
			}
		}
	}
	
	// Use this for initialization
	void Awake ()
	{
		if(GameMgr.instance == null) return;
		
		GameMgr.registerGameBehaviour(this,0.5f);
	}
	
	public override void onGameInit (GameBehaviour.InitLevel level)
	{
		
	}
	
	public override void onSceneChange ()
	{
		showHilight=false;
	}
	
	public override void onUpdate ()
	{
		// A range of zero or less turns the check off and leaves any current highlight as it is.
		if(hilightRange <= 0) return;
		
		if(CutScene.cutSceneIsRunning) {
			showHilight=false;
		}
		else if(gameObject.layer != MyGameMgr.LAYER_ACTIVATABLE) {
			showHilight=false;
		}
		else if(Vector3.Distance(transform.position,GameActorPlayer.instance.myTransform.position)<hilightRange) {
			showHilight=true;
		}
		else {
			showHilight=false;
		}
	}
}
