/*
 * When a cutscene reports completion, travels to the location defined as "ArchmageFinal", passing
 * 0.5f; both fade callbacks are empty.
 */
using UnityEngine;

public class DemonDeathCutComplete : MonoBehaviour
{
    public void notifyCutSceneComplete()
    {
        MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("ArchmageFinal"), 0.5f);
    }

    public void onFadeOutStart()
    {
    }

    public void onFadeOutComplete()
    {
    }
}
