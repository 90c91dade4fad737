/* EvtShowGuiIntro: cut-scene event that shows the game GUI as the intro starts it: the game elements without the
   controls that the intro tutorial (TutorialIntro) then shows one step at a time (stick, swipe-look, special, jump, camera mode) */
using UnityEngine;

public class EvtShowGuiIntro : CutSceneEvent
{
  public static EvtShowGuiIntro create()
  {
    EvtShowGuiIntro obj = (EvtShowGuiIntro) ScriptableObject.CreateInstance( typeof(EvtShowGuiIntro) );
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    SimpleGUI.instance.showOnlyElementsWithTag( MyGameMgr.TAG_GUI_GAME );
    
    GameActorPlayer.instance.getVirtualStick().hide( false );
    GameActorPlayer.instance.getSwipeLook().hide( false );
    GameActorPlayer.instance.specialButton.hide( false );
    GameActorPlayer.instance.jumpButton.hide( false );
    GameActorPlayer.instance.camModeButton.hide( false );
    
    setComplete();
  }
}
