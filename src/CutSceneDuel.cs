/*
 * Scripted duel: shows the gate view, opens the gate, runs the prince's dialog, places the player
 * at tPlayerDuel in third-person camera and starts the duel with chestStoreItems. It then closes
 * the gate and makes the prince attack. State stays COMPLETE, so the trigger never restarts it.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneDuel")]
public class CutSceneDuel : CutScene {

	public LootChest chestStoreItems;
	public Gate gate;
	public Transform tPlayerDuel;
	
	protected override void onBeginCutScene() {
	
		hideGameGui();
		
		addEvent(EvtCameraMode.create( CameraMgr.Mode.Free ));
		addEvent(EvtFade.create(2, true, "ViewPrinceGate"));
		
		addEvent(EvtToggleGate.create(gate, true));
		
		addEvent(EvtDelay.create(2));
		addEvent(EvtNpcDialog.create("Prince Solerinn", "CutPrinceDuel", true));
		addEvent(EvtFade.create(2, false, null));
		addEvent(EvtSetActorPositionAndFacing.create("Player", tPlayerDuel));
		addEvent(EvtCameraMode.create( CameraMgr.Mode.Third ));
		
		addEvent(EvtStartDuel.create(chestStoreItems));
		
		addEvent(EvtToggleGate.create(gate, false));
		
		addEvent(EvtDelay.create(1));
		addEvent(EvtNpcAttack.create("Prince Solerinn", false));
		
	}
	
	
	protected override void onEndCutScene() {
		
		GameActorPlayer.instance.setMoveSpeedScaleImmediate(1.0f);
		
		showGameGui();
	}
}
