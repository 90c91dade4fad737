/*
 * Cutscene event that has an actor speak one dialog section. It optionally places the camera in
 * front of the actor, starts the voice, and shows the speaker name and text in the cut-sequence
 * GUI. It completes when the timed window ends or when the player continues. onActivate sets the
 * timing fields that onUpdate and onContinue read, and onDeactivate hides the GUI and stops the
 * voice.
 */
using UnityEngine;

public class EvtActorDialogSection : CutSceneEvent
{
    protected GameActor actor;
    protected DialogSection section;
    protected bool autoPositionCamera;
    protected float timeStarted;
    protected float timeFinished;

    //==============================
    // METHODS

    public static EvtActorDialogSection create(GameActor actor, DialogSection section, bool autoPositionCamera)
    {
        EvtActorDialogSection evt = (EvtActorDialogSection)ScriptableObject.CreateInstance(typeof(EvtActorDialogSection));
        evt.actor = actor;
        evt.section = section;
        evt.autoPositionCamera = autoPositionCamera;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {
        if (autoPositionCamera)
        {
            positionCamera();
        }

        timeStarted = Time.time;
        float duration = actor.onVoiceDialog(section.voiceClipName, section.emoteGroup);
        // A zero duration from onVoiceDialog falls back to six seconds, so the text still stays up
        // for a while.
        if (duration == 0.0f)
        {
            duration = 6.0f;
        }
        // One extra second follows the voice: a 4-second clip started at time 10 finishes after
        // time 15.
        timeFinished = Time.time + duration + 1.0f;

        // show text
        SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
        GuiCutSequence.instance.showText(actor.name, section.getText());        
    }

    protected void positionCamera()
    {
        Transform t = actor.myTransform;
        // The camera sits at three quarters of the controller height and one controller diameter
        // (twice the radius) ahead along the actor's facing, then looks back at that same raised
        // point on the actor.
        float height = actor.getCharacterController().height * 0.75f;
        Vector3 dir = actor.myTransform.forward;
        float range = actor.getCharacterController().radius * 2.0f;

        Camera.main.transform.position = t.position + new Vector3(0, height, 0) + (range * dir);
        Camera.main.transform.rotation = Quaternion.LookRotation(t.position + new Vector3(0, height, 0) - Camera.main.transform.position);
    }


    public override void onUpdate(CutScene cs)
    {
        if (Time.time > timeFinished)
        {
            setComplete();
        }
    }

    public override void onDeactivate(CutScene cs)
    {
        GuiCutSequence.instance.hideText();
        SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);

        actor.stopVoiceDialog();
    }

    public override void onContinue(CutScene cs)
    {
        // ignore continue presses if not quite time yet
        if (Time.time - timeStarted < 0.5f)
        {
            return;
        }

        // Clearing the GUI and voice here as well as in onDeactivate stops them as soon as the
        // player continues.
        GuiCutSequence.instance.hideText();
        SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);

        actor.stopVoiceDialog();

        setComplete();
    }

    public override void onSkip(CutScene cs)
    {
    }
}
