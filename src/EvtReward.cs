/* EvtReward: cut-scene (dialog) event that shows in the RewardPanel what the player received, gold or an item (the
   action that grants it has already done so), for a duration or until the player continues */
using UnityEngine;

public class EvtReward : CutSceneEvent
{
  protected float duration;
  protected int goldAmount;
  protected string itemId;
  protected int quantity;
  protected float timeFinished;
  
  public static EvtReward create( float duration, int goldAmount )
  {
    EvtReward obj = (EvtReward) ScriptableObject.CreateInstance( typeof(EvtReward) );
    obj.duration = duration;
    obj.goldAmount = goldAmount;
    return obj;
  }
  
  public static EvtReward create( float duration, string itemId, int quantity )
  {
    EvtReward obj = (EvtReward) ScriptableObject.CreateInstance( typeof(EvtReward) );
    obj.duration = duration;
    obj.itemId = itemId;
    obj.quantity = quantity;
    return obj;
  }
  
  
  public override void onActivate( CutScene cs )
  {
    string s;
    if ( itemId != null )
    {
      s = ItemDefMgr.getItemDef( itemId ).name;
      if ( quantity > 1 )
      {
        s += " x" + quantity;
      }
    }
    else
    {
      s = goldAmount + " gold";
    }
    RewardPanel.instance.showRewardMessage( "You received", s );
    timeFinished = Time.time + duration;
  }
  
  
  public override void onUpdate( CutScene cs )
  {
    if ( Time.time > timeFinished )
    {
      setComplete();
    }
  }
  
  
  public override void onContinue( CutScene cs )
  {
    setComplete();
  }
  
  
  public override void onDeactivate( CutScene cs )
  {
    RewardPanel.instance.hideRewardMessage();
  }
  
  
  public override void onSkip( CutScene cs )
  {
    RewardPanel.instance.hideRewardMessage();
  }
}
