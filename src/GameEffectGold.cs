/*
 * Adds gold equal to the effect level once; returning false keeps it unlisted.
 */
using UnityEngine;

public class GameEffectGold : GameEffect {

  public override bool onActivate() {
    GameActorPlayer.instance.inventory.modifyGold(effectLevel);
    return false;
  }
}
