//===============================================================
//  CutSceneArrest
//===============================================================

using UnityEngine;

/// <summary>
/// NPC arrest scene reached through the static instance set in Awake. It plays the NPC's current
/// dialog, then fades, restores the camera, sends the player to jail and moves them to "_LocJail"
/// if that object exists.
/// </summary>
[AddComponentMenu ("CutScenes/CutSceneArrest")]
public class CutSceneArrest : CutScene {

	public static CutSceneArrest instance;
	
	
	
	
	void Awake() {
		instance = this;
	}
	
	void Start() {

	}
	
	
	/// <summary>
	/// shouldStart is checked before currentNpc is set. startCutScene(true) allows an autosave
	/// under the base rules.
	/// </summary>
	public void initArrest(GameActorNpc npc) {
		
		if ( !shouldStart() ) {
			return;
		}
		
		currentNpc = npc;
		
		GuiDialogOptionPanel.instance.configure(this, false, false, false);
			
		startCutScene(true);
	}
	
	
	
	
	
	/// <summary>
	/// Ignores achievements and start conditions, so an arrest can repeat whenever no other scene
	/// runs.
	/// </summary>
	public override bool shouldStart() {
		// don't start if we're already running a cut scene. fading out will be flagged instead
		if (CutScene.cutSceneIsRunning) {
			return false;
		}
		return true;
	}
	
	protected override string getAchievementId() {
		return "DialogNpc_" + currentNpc.getNpcDef().id;
	}
	
	
	protected override void onBeginCutScene() {
		hideGameGui();
		
		GameActorPlayer.instance.setMoveSpeedScaleImmediate(0);
		
		// The lists survive from earlier runs, so they are cleared before being rebuilt.
		listEvents.Clear();
		listFinalEvents.Clear();
		
		addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));
		
		addEvent(EvtFade.create(1, false, null));
		
		EvtNpcDialog dial = EvtNpcDialog.create(currentNpc, currentNpc.getNpcDef().getCurrentDialogId());
		dial.setAutoConfigure(false);
		addEvent(dial);
		
		addFinalEvent(EvtHideGui.create(new string[]{""}, true));
		addFinalEvent(EvtFade.create(1, false, "CamControl"));
		addFinalEvent(EvtCameraModeRestore.create());
		addFinalEvent(EvtSendToJail.create());
		
		GameObject objJail = GameObject.Find("_LocJail");
		if (objJail != null) {
			Transform tJail = objJail.transform;
			addFinalEvent(EvtSetActorPositionAndFacing.create("Player", tJail));
		}
		
		addFinalEvent(EvtDelay.create(0.3f));
		
	}
	
	
	
	public void createDialogCutSceneEvents(DialogDef def) {
		if (def == null) {
			return;
		}
		
		def.createCutSceneEvents(this, currentNpc, true, true);
		
	}
	
	
	/// <summary>
	/// Trade and Train events go to the end of listEvents and run after the events already queued.
	/// Unknown element data returns false.
	/// </summary>
	public override bool onGUIEvent(SimpleGUIElement elem) {
		
		if (elem.elemData1 == "Bye") {
			return true;
			
		} else if (elem.elemData1 == "Trade") {
			addEvent(EvtNpcTrade.create(currentNpc));
			return true;
			
		} else if (elem.elemData1 == "Train") {
			addEvent(EvtNpcTrain.create(currentNpc));
			return true;
		}
		
		return false;
	}
	
	public override void onSelectDialogOption(DialogOption option) {
		if (option.getChildDialogDef() != null) {
			createDialogCutSceneEvents(option.getChildDialogDef());
		} else {
			// Without a child dialog, it falls back to the NPC's current dialog; dialogLinkId is
			// not consulted here.
			createDialogCutSceneEvents(DialogDefMgr.getDialogDef(currentNpc.getNpcDef().getCurrentDialogId()));
		}
	}
	
	
	protected override void onEndCutScene() {
		// Returning to WAITING allows the next arrest, and the NPC is readied in the GUARD state.
		state = CutSceneState.WAITING;
		
		currentNpc.getStateMgr().readyState(ActorState.StateId.GUARD);
		
		GameActorPlayer.instance.setMoveSpeedScaleImmediate(1.0f);
		
		listEvents.Clear();
		listFinalEvents.Clear();
		
		showGameGui();
		
	}
	
	
	
}
