using UnityEngine;

/// <summary>
/// This is called by the intro cut scene progress bar when the cutscene is done.
/// This component will travel the player to the first game location.
/// </summary>
public class IntroCutSceneComplete : MonoBehaviour {
	public void notifyCutSceneComplete() {
		MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("HouseStart"), 0.5f);
	}
	
	public void onFadeOutStart() {
		
	}
	
	public void onFadeOutComplete() {
		
	}
}
