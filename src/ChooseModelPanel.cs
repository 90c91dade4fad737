/*
 * Character model picker. When its container is about to show, it finds the scene's
 * ModelCustomizeInfo, then shows the male or female body with the selected head, records both on
 * the player, loops the idle animation and fades the model in with a dissolve. Head buttons step
 * indexHead through the chosen gender's heads, wrapping at both ends. showHead disables every
 * other head and mounts the current one onto the body, while the unchosen body is moved to the
 * hidden layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChooseModelPanel : SimpleEventHandler, ContainerListener {

	public SimpleObjectMulti simpleObjMultiModel;
	public Shader modelShader;
	public Texture dissolveTexture;

	protected ModelCustomizeInfo modelInfo;
	/// <summary>
	/// Index into the current gender's head array; clearModel resets it and the head buttons wrap
	/// it.
	/// </summary>
	protected int indexHead = 0;
	protected SimpleGUIContainer myContainer;
	protected bool isMale = true;
	/// <summary>
	/// Body currently on display. showHead mounts heads onto it, so updateCurrentModel assigns it
	/// before calling showHead.
	/// </summary>
	private GameObject objModel;
	
	void Start () {
		// Registers as the container's listener so preShowContents runs before each show.
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
	}

	public void setMale(bool b) {
		isMale = b;
	}

	public void preShowContents(SimpleGUIContainer container) {
		// Looked up on every show. All the model and head methods read modelInfo, so they rely on
		// the container having been shown at least once.
		modelInfo = (ModelCustomizeInfo)GameObject.FindObjectOfType(typeof(ModelCustomizeInfo));
		refreshContents();
	}
	public void selectionChanged(SimpleGUIContainer container) {
	}
	
	public void clearModel() {
		simpleObjMultiModel.setObject(null);
		// The head index returns to 0 so it stays within range when the gender changes.
		indexHead = 0;
	}

	protected void updateCurrentModel() {
		print ("choose model panel, set current model isMale: " + isMale);
		if (isMale) {
			objModel = modelInfo.maleModel;
			// The player's base model is set before showHead, and objModel is assigned just above
			// because showHead mounts onto it.
			GameActorPlayer.instance.setBaseModel(true, objModel.name, modelInfo.maleModelHeads[indexHead].name);
			showHead(modelInfo.maleModelHeads[indexHead]);
            // The body of the other gender is moved to the hidden layer so only the chosen body is
            // displayed.
            GameUtil.setLayerRecursively(modelInfo.femaleModel, MyGameMgr.LAYER_HIDDEN);
		}
		else {
			objModel = modelInfo.femaleModel;
			GameActorPlayer.instance.setBaseModel(false, objModel.name, modelInfo.femaleModelHeads[indexHead].name);
			showHead(modelInfo.femaleModelHeads[indexHead]);
            GameUtil.setLayerRecursively(modelInfo.maleModel, MyGameMgr.LAYER_HIDDEN);
		}
        simpleObjMultiModel.setObject(objModel);

        Animation anim = objModel.GetComponentInChildren<Animation>();
		// The idle clip loops only if the body has an Animation component with a clip named idle.
		if (anim != null && anim["idle"] != null) {
			print("Playing idle");
			anim["idle"].wrapMode = WrapMode.Loop;
			anim.CrossFade("idle");
		}
		simpleObjMultiModel.stopAnimation(true);

		// The dissolve fade runs as a coroutine and continues over the following frames.
		StartCoroutine(doDissolveFade());
	}

	/// <summary>
	/// Gives every material the dissolve texture with power 0, then raises the power each frame by
	/// elapsed time over 1 second. At 60 fps it climbs about 0.017 per frame and ends after about
	/// 66 frames.
	/// </summary>
	protected IEnumerator doDissolveFade() {
		List<Renderer> listRend = simpleObjMultiModel.getRenderers();
		foreach (Renderer rend in listRend) {
			foreach (Material mat in rend.materials) {
				mat.SetTexture("_DissolveTex", dissolveTexture);
				mat.SetFloat(GameModel.PROP_DISSOLVE_POWER, 0);
			}
		}
		float timeElapsed = 0;
		bool done = false;
		float totalTime = 1.0f;
		while(!done) {
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / totalTime;
			// Clamped to 1.1, and the loop ends after writing that value.
			if (t >= 1.1f) {
				t = 1.1f;
				done = true;
			}
			foreach (Renderer rend in listRend) {
				foreach (Material mat in rend.materials) {
					mat.SetFloat(GameModel.PROP_DISSOLVE_POWER, t);
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Refreshes body and head. setHeadModel runs again after updateCurrentModel, which already
	/// passed the same head name through setBaseModel.
	/// </summary>
	public void refreshContents() {
		updateCurrentModel();

		if (isMale) {
			GameActorPlayer.instance.setHeadModel(modelInfo.maleModelHeads[indexHead].name);
		}
		else {
			GameActorPlayer.instance.setHeadModel(modelInfo.femaleModelHeads[indexHead].name);
		}
	}
	
	public override void onEvent(SimpleGUIElement elem) {

		// SetModel is accepted but has no effect.
		if (elem.elemData1 == "SetModel") {
		}
		else if (elem.elemData1 == "NextHead") {
			// With 3 male heads, NextHead from index 2 wraps to 0 and PrevHead from 0 wraps to 2.
			indexHead++;
			if (isMale) {
				if (indexHead >= modelInfo.maleModelHeads.Length) {
					indexHead = 0;
				}
				GameActorPlayer.instance.setHeadModel(modelInfo.maleModelHeads[indexHead].name);
				showHead(modelInfo.maleModelHeads[indexHead]);
			}
			else {
				if (indexHead >= modelInfo.femaleModelHeads.Length) {
					indexHead = 0;
				}
				GameActorPlayer.instance.setHeadModel(modelInfo.femaleModelHeads[indexHead].name);
				showHead(modelInfo.femaleModelHeads[indexHead]);
			}
		}
		else if (elem.elemData1 == "PrevHead") {
			indexHead--;
			if (isMale) {
				if (indexHead < 0) {
					indexHead = modelInfo.maleModelHeads.Length - 1;
				}
				GameActorPlayer.instance.setHeadModel(modelInfo.maleModelHeads[indexHead].name);
				showHead(modelInfo.maleModelHeads[indexHead]);
			}
			else {
				if (indexHead < 0) {
					indexHead = modelInfo.femaleModelHeads.Length - 1;
				}
				GameActorPlayer.instance.setHeadModel(modelInfo.femaleModelHeads[indexHead].name);
				showHead(modelInfo.femaleModelHeads[indexHead]);
			}
		}
	}

	protected void showHead(GameObject currentHead) {
		// Heads of both genders are detached from any parent and disabled, so a head left over
		// from the other gender is not shown.
		foreach (GameObject head in modelInfo.maleModelHeads) {
			if (head != currentHead) {
				head.transform.parent = null;
				head.SetActive(false);
			}
		}
		foreach (GameObject head in modelInfo.femaleModelHeads) {
			if (head != currentHead) {
				head.transform.parent = null;
				head.SetActive(false);
			}
		}
		
		currentHead.SetActive(true);
		
		// Mount head temporarily parentless
		GameModel gm = objModel.GetComponent<GameModel>();
		Transform parentZero = objModel.transform.parent;
		objModel.transform.parent = null;
		gm.mountObject(GameModel.MOUNT_HEAD, currentHead, GameModel.TAG_HEAD);
		objModel.transform.parent = parentZero;
		
		// Move head to same layer as model
		GameUtil.setLayerRecursively(currentHead, objModel.layer);
		// Local scale is reset to one after mounting.
		currentHead.transform.localScale = Vector3.one;

		// The body is passed to simpleObjMultiModel again after the head is attached.
		simpleObjMultiModel.setObject(objModel);
	}

	public void preHideContents(SimpleGUIContainer container) {
	}
	public void postShowContents(SimpleGUIContainer container) {
	}
}
