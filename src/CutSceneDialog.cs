//===============================================================
//  CutSceneDialog
//===============================================================

using UnityEngine;

/// <summary>
/// NPC conversation scene reached through the static instance. It plays the NPC's current dialog
/// and lets options add trade, train or follow-up dialog events. At the end it can travel to
/// travelToLocId.
/// </summary>
[AddComponentMenu ("CutScenes/CutSceneDialog")]
public class CutSceneDialog : CutScene {

	public static CutSceneDialog instance;
	
	/// <summary>
	/// Cleared when the dialog starts. If some event sets it during the scene, onEndCutScene
	/// travels there.
	/// </summary>
	public string travelToLocId;
	
	protected DialogDef currentDialogDef = null;
	
    void Awake()
    {
    	instance = this;
    }


	void Start () {
	}


	public void initDialog(GameActorNpc npc) {

		if ( !shouldStart() ) {
			return;
		}
		
		currentNpc = npc;
		
		travelToLocId = null;
		
		
		// The option panel is configured with the NPC's merchant and trainer flags;
		// startCutScene(false) never autosaves.
		GuiDialogOptionPanel.instance.configure(this, currentNpc.isMerchant(),  currentNpc.isTrainer(), true );
		
		
		startCutScene(false);
	}
	
	/// <summary>
	/// Only another running scene blocks it, so a conversation can repeat.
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
	
		travelToLocId = null;
		
		hideGameGui();
		GameActorPlayer.instance.setMoveSpeedScaleImmediate(0);
		
		listEvents.Clear();
		listFinalEvents.Clear();
		
		addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));
		
		addEvent(EvtFade.create(1.0f, false, null));
		
		EvtNpcDialog dial = EvtNpcDialog.create(currentNpc, currentNpc.getNpcDef().getCurrentDialogId());
		dial.setAutoConfigure(false);
		addEvent(dial);
		
		addFinalEvent(EvtHideGui.create(new string[]{""}, true));
		addFinalEvent(EvtFade.create(1.0f, false, "CamControl"));
		addFinalEvent(EvtCameraModeRestore.create());
		
		addFinalEvent(EvtDelay.create(0.3f));
		
	}
	
	
	
	public void createDialogCutSceneEvents(DialogDef def) {
		if (def == null) {
			return;
		}
		
		def.createCutSceneEvents(this, currentNpc, true, true);
		
	}
	
	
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
	
	/// <summary>
	/// Uses the first available of: the option's child dialog, the linked dialog id, or the NPC's
	/// current dialog.
	/// </summary>
	public override void onSelectDialogOption(DialogOption option) {
		
		if (option.getChildDialogDef() != null) {
			createDialogCutSceneEvents(option.getChildDialogDef());
				
		} else if (option.dialogLinkId != null) {
			createDialogCutSceneEvents(DialogDefMgr.getDialogDef(option.dialogLinkId));
		
		} else {
			createDialogCutSceneEvents(DialogDefMgr.getDialogDef(currentNpc.getNpcDef().getCurrentDialogId()));
		}
	}
	
	
	protected override void onEndCutScene() {
		// Returning to WAITING lets the next conversation start. The NPC's state manager is
		// readied without a state id.
		state = CutSceneState.WAITING;
		
		currentNpc.getStateMgr().readyState();
		
		GameActorPlayer.instance.setMoveSpeedScaleImmediate(1.0f);
		
		listEvents.Clear();
		listFinalEvents.Clear();
		
		showGameGui();
		
		MyGameMgr.getInstance().objImageEffectMgr.SendMessage("onHideDepthOfField");
		
		
		// Travel happens only when the id is set and resolves to a location definition.
		if (travelToLocId != null) {
			LocationDef ldef = LocationDefMgr.getLocationDef(travelToLocId);
			if (ldef != null) {
				MyGameMgr.getInstance().travelToLocation(ldef, 1.0f);
			}
		}
	}
	
	
	
	
}
