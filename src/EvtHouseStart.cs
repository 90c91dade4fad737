/*
 * Sets up the player's starting inventory and holds the cutscene for two seconds. The inventory is
 * cleared first, so it ends with three Bread plus, when GameConfig.enableDebug is on, several
 * extra items, ten Lockpick items and 500 gold, rather than adding to what was there.
 */
using UnityEngine;

public class EvtHouseStart : CutSceneEvent
{
  protected float timeFinished;
  protected string shaderName = "Hidden/BlurEffectConeTap";

  public static EvtHouseStart create()
  {
    EvtHouseStart obj = (EvtHouseStart) ScriptableObject.CreateInstance( typeof(EvtHouseStart) );
    return obj;
  }
  
  public override void onActivate( CutScene cs )
  {
    GameActorPlayer.instance.inventory.clear();
    GameActorPlayer.instance.inventory.addItemInstances( ItemDefMgr.getItemDef( "Bread" ), 3 );
    if ( GameConfig.enableDebug )
    {
      GameActorPlayer.instance.inventory.addItemInstance( ItemDefMgr.getItemDef( "GemSword" ) );
      GameActorPlayer.instance.inventory.addItemInstance( ItemDefMgr.getItemDef( "LightElmBow" ) );
      GameActorPlayer.instance.inventory.addItemInstance( ItemDefMgr.getItemDef( "FineNickel" ) );
      for ( int i = 0; i < 10; i ++ )
      {
        GameActorPlayer.instance.inventory.addItemInstance( ItemDefMgr.getItemDef( "Lockpick" ) );
      }
      GameActorPlayer.instance.inventory.addItemInstance( ItemDefMgr.getItemDef( "Rune2" ) );
      GameActorPlayer.instance.inventory.modifyGold( 500 );
    }
    // Completes on the first update more than 2 seconds after activation.
    timeFinished = Time.time + 2.0f;
  }
  
  public override void onUpdate( CutScene cs )
  {
    if ( Time.time > timeFinished )
    {
      setComplete();
    }
  }
  
  public override void onSkip( CutScene cs )
  {
  }
}
