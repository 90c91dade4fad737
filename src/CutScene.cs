//===============================================================
//  CutScene
//===============================================================

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays a cut scene by running listEvents one at a time and then listFinalEvents. Each event moves
/// from onActivate through onUpdate to onDeactivate. Dialog option selections arrive through the
/// DialogOptionListener callbacks.
/// </summary>
[AddComponentMenu ("CutScenes/CutScene")]
public class CutScene : MonoBehaviour, DialogOptionListener {

	public enum CutSceneState {
		WAITING,
		RUNNING,
		COMPLETE
	}
	
	// -- Members -- //

	public static bool cutSceneIsRunning = false;
	/// <summary>
	/// These are shared by every cut scene. cutSceneIsRunning goes true in startCutScene and false
	/// only at the end of runCutScene. Subclasses read it to refuse to start while another scene
	/// runs.
	/// </summary>
	public static CutScene currentCutScene = null;
	
	public static string TAG_GUI_CUT_SKIP = "GuiCutSceneSkip";
	public static string TAG_GUI_CUT_SEQUENCE = "GuiCutSequence";
	
	/// <summary>
	/// Sent with SendMessage to this GameObject's components when the scene starts and when it
	/// finishes. DontRequireReceiver means no handler is needed; CutSceneIntroColonyPan handles the
	/// completion message.
	/// </summary>
	public static string MSG_CUT_SCENE_START = "notifyCutSceneStart";
	public static string MSG_CUT_SCENE_COMPLETE = "notifyCutSceneComplete";

	public ConditionDef[] startCondDef;
	public bool allowSkip = false;
	public string cutSceneID = "Unknown";
	
	/// <summary>
	/// Moves from WAITING to RUNNING to COMPLETE. checkShouldStart only starts a WAITING scene, so
	/// a scene replays only if a subclass resets the state in onEndCutScene.
	/// </summary>
	protected CutSceneState state = CutSceneState.WAITING;
	protected List<CutSceneEvent> listEvents = new List<CutSceneEvent>();
	protected List<CutSceneEvent> listFinalEvents = new List<CutSceneEvent>();
	
	/// <summary>
	/// Both indices are set to -1 in runCutScene, so the first nextEvent call moves to index 0.
	/// </summary>
	protected int currentEventIndex = 0;
	protected int currentFinalEventIndex = 0;
	
	protected CutSceneEvent currentEvent = null;
	protected CutSceneEvent currentFinalEvent = null;
	
	/// <summary>
	/// Insert position used by appendEvent. Each append increments it so appended events keep their
	/// order. For example, with currentEventIndex 2, resetAppendIndex sets 3; appending A then B
	/// puts them at 3 and 4, right after the running event.
	/// </summary>
	protected int appendIndex = 0;
	
	
	public GameActorNpc currentNpc = null;
	
	public bool disableAutoSave = false;
	
	
	// -- Public Methods -- //
	
	public void addEvent(CutSceneEvent evt) {
		listEvents.Add(evt);
	}
	
	public void resetAppendIndex() {
		appendIndex = currentEventIndex+1;
	}
	
	/// <summary>
	/// Points appendIndex at the next EvtDialogOptions after the current event, so appended events
	/// run before that options prompt. Returns false and leaves appendIndex unchanged if no such
	/// event follows.
	/// </summary>
	public bool resetAppendIndexDialogOptions() {
		// find the next dialog options event in the list
		for (int i = currentEventIndex+1; i < listEvents.Count; i++) {
			CutSceneEvent evt = listEvents[i];
			
			if (evt is EvtDialogOptions) {
				appendIndex = i;
				return true;
			}
		}
		
		return false;
	}
	
	public void appendEvent(CutSceneEvent evt) {
		listEvents.Insert(appendIndex, evt);
		appendIndex++;
	}
	
	public void addFinalEvent(CutSceneEvent evt) {
		listFinalEvents.Add(evt);
	}
	
	
	
	
	
	protected void hideGameGui() {
		SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		GameActorPlayer.instance.stopMovement();
	}
	
	protected void showGameGui() {
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
	}
	
	
	void OnTriggerEnter(Collider other) {
		// Only colliders on the player layer can start the scene.
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER) {
			return;
		}
		
		checkShouldStart();
	}
	
	protected void checkShouldStart() {
		if (state != CutSceneState.WAITING) {
			return;
		}
		
		if ( shouldStart() ) {
			startCutScene();
		}
	}
	
	/// <summary>
	/// The default accepts every GUI event without acting on it.
	/// </summary>
	public virtual bool onGUIEvent(SimpleGUIElement elem) {
		return true;
	}
	
	/// <summary>
	/// A child dialog definition takes priority, then a linked dialog id. Either one feeds new
	/// events into this running scene through createCutSceneEvents.
	/// </summary>
	public virtual void onSelectDialogOption(DialogOption option) {
		
		print("Selected option: " + option.getText());
		
		if (option.getChildDialogDef() != null) {
			print("showing child dialog with sections: " + option.getChildDialogDef().getNumSections());
			option.getChildDialogDef().createCutSceneEvents(this, currentNpc, false, false);
			
		} else if (option.dialogLinkId != null) {
			DialogDefMgr.getDialogDef(option.dialogLinkId).createCutSceneEvents(this, currentNpc, false, false);
		
		} else {
			print("No child dialog to show");
		}
	}
	
	/// <summary>
	/// Returns false once this scene's achievement id is recorded. runCutScene records it at the
	/// end, so the base scene plays once until that record is removed.
	/// </summary>
	public virtual bool shouldStart() {
		if (GameActorPlayer.instance.achievementMgr.verifyAchievement(getAchievementId())) {
			return false;
		}
		
		return isStartConditionsMet();
	}
	
	protected bool isStartConditionsMet() {
		ConditionalDataDef condDef = new ConditionalDataDef();

		for (int i = 0; i < startCondDef.Length; i++) {
			if (startCondDef[i] != null) {
				condDef.addCondition(startCondDef[i]);
			}
		}
		
		return condDef.isConditionsMet();
	}

	public void startCutScene() {
		startCutScene(!disableAutoSave);
	}
	
	public void startCutScene(bool saveGame) {
		
		MyGameMgr.getInstance().pushCameraMode();
		
		cutSceneIsRunning = true;
		currentCutScene = this;
		
		// Saves only in PLAY, when saveGame is true, and more than 3 seconds after the last load.
		// For example, a load at 10.0 s and a start at 12.5 s skips the save.
		if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY && saveGame && Time.time - GameState.timeLastLoadGame > 3.0f) {
			print("saving game");
			GameState.saveGame(GameConfig.activeSlotIndex);
		}
		
		StartCoroutine(runCutScene());
	}
	
	/// <summary>
	/// In each pass, a completed event is replaced in the same frame, so events that finish in
	/// onActivate run without waiting a frame. An unfinished event gets onUpdate and then the
	/// coroutine yields.
	/// </summary>
	protected IEnumerator runCutScene() {
		
		print("running cut scene: " + gameObject.name);
		
		GameActorPlayer.instance.stopMovement();
		GameActorPlayer.instance.setMoveSpeedScaleImmediate(0.0f);
		
		bool done = false;
		
		currentEventIndex = -1;
		currentFinalEventIndex = -1;
		
		currentEvent = null;
		currentFinalEvent = null;
		
		state = CutSceneState.RUNNING;
		
		GuiCutSequence.instance.setCutScene(this);
		
		// Subclasses fill the event lists here. This must run before the first nextEvent below, or
		// an empty list would end the main loop at once.
		onBeginCutScene();
		
		
		if (allowSkip) {
			SimpleGUI.instance.showElementsWithTag(TAG_GUI_CUT_SKIP);
		}
	
		
		SendMessage(MSG_CUT_SCENE_START, SendMessageOptions.DontRequireReceiver);
		nextEvent();
	
		while (!done) {
			
			if (currentEvent == null) {
				done = true;
			} else if ( currentEvent.isComplete() ) {
				nextEvent();
			} else {
				currentEvent.onUpdate(this);
				yield return null;
			}
	
		}
		
		
		done = false;
		
		// Final events run after the main list even when it was skipped.
		nextFinalEvent();
	
		while (!done) {
			
			if (currentFinalEvent == null) {
				done = true;
			} else if ( currentFinalEvent.isComplete() ) {
				nextFinalEvent();
			} else {
				currentFinalEvent.onUpdate(this);
				yield return null;
			}
	
		}
		
		state = CutSceneState.COMPLETE;
		
		onEndCutScene();
	
		if (allowSkip) {
			SimpleGUI.instance.hideElementsWithTag(TAG_GUI_CUT_SKIP);
		}
		
		// Recording the achievement makes the base shouldStart refuse this scene from now on.
		GameActorPlayer.instance.achievementMgr.ensureAchievement(getAchievementId());
		GameActorPlayer.instance.setMoveSpeedScale(1.0f);
		SendMessage(MSG_CUT_SCENE_COMPLETE, SendMessageOptions.DontRequireReceiver);
		
		cutSceneIsRunning = false;
	}
	
	
	protected virtual string getAchievementId() {
		return "CutScene_" + cutSceneID;
	}
	
	
	protected void nextEvent() {
		
		if (currentEvent != null) {
			onEndEvent(currentEvent);
		} 
		
		// This check ends the list. For example, with Count 3 at index 2 the event becomes null,
		// and with an empty list -1 >= -1 also gives null.
		if (currentEventIndex >= listEvents.Count - 1) {
			currentEvent = null;
		
		} else {
		
			currentEventIndex++;
			currentEvent = listEvents[currentEventIndex];
			
			onBeginEvent(currentEvent);
		}
	}
	
	protected void nextFinalEvent() {
		
		if (currentFinalEvent != null) {
			onEndEvent(currentFinalEvent);
		} 
		
		if (currentFinalEventIndex >= listFinalEvents.Count - 1) {
			currentFinalEvent = null;
		
		} else {
		
			currentFinalEventIndex++;
			currentFinalEvent = listFinalEvents[currentFinalEventIndex];
			
			onBeginEvent(currentFinalEvent);
		}
	}
	
	
	/// <summary>
	/// Forwards only to the main list's current event; final events never receive onContinue.
	/// </summary>
	public void onCutSceneContinue() {
		if (currentEvent != null) {
			currentEvent.onContinue(this);
		}
	}
	
	public void onSkip() {
		// Calls onSkip on the running event and every later one. It then moves the index past the
		// end and clears currentEvent, so the main loop stops and final events begin.
		for (int i = currentEventIndex; i < listEvents.Count; i++) {
			listEvents[i].onSkip(this);
		}
			
		currentEventIndex = listEvents.Count;
		currentEvent = null;
	}
	
	
	// -- Callbacks -- //
	
	protected virtual void onBeginCutScene() {
	
	}
	
	/// <summary>
	/// The base classes rely on these hooks to activate and deactivate events, so overrides must
	/// keep calling them.
	/// </summary>
	protected virtual void onBeginEvent(CutSceneEvent evt) {
		evt.onActivate(this);
	}
	
	protected virtual void onEndEvent(CutSceneEvent evt) {
		evt.onDeactivate(this);
	}

	protected virtual void onEndCutScene() {
	
	}
	
}
