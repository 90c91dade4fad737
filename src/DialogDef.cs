/*
 * Holds one node of a dialog tree: spoken sections, the options the player may pick next, and
 * flags that end the dialog or enable a bye button. createCutSceneEvents appends one event for
 * each section whose speaker can be found. It then appends an options event for this node, or for
 * the NPC's current root dialog when asked to return there. Options are attached through
 * addDialogOption. DialogDefMgr uses optionsLink to copy options in from another node.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogDef
{ 
	public string id;
	public DialogOption parentDialogOption;

	/// <summary>
	/// Names another dialog whose options DialogDefMgr.addDialogOptionLinks copies into this one.
	/// </summary>
	public string optionsLink;

    public List<DialogSection> dialogSections = new List<DialogSection>();
    public List<DialogOption> dialogOptions = new List<DialogOption>();

	public bool endDialog;
	public bool enableBye;

    public static string RESOURCE_BASE = "voiceDialog/";

    public DialogDef(string id)
    {
        this.id = id;
    }

	public void addDialogSection(DialogSection section)
    {
        dialogSections.Add(section);
    }

	public void addDialogOption(DialogOption option)
    {
        // Sets the back reference. An option copied in from a linked node is repointed to this
        // node.
        option.parentDialogDef = this;
        dialogOptions.Add(option);
    }

    public DialogSection getSection(int index)
    {
        // Throws for an index outside the section list; getDialogOption returns null instead.
        return dialogSections[index];
    }

    public int getNumSections()
    {
        return dialogSections.Count;
    }

    public DialogOption getDialogOption(int index)
    {
        // Indexes past the end give null, but negative indexes still throw.
        if ( index >= dialogOptions.Count )
        {
            return null;
        }

        return dialogOptions[index];
    }

    public bool hasDialogOptions()
    {
        if ( dialogOptions.Count > 0 )
            return true;

        return false;
    }

    public void createCutSceneEvents(CutScene cs, GameActor defaultActor, bool autoPositionCamera, bool shouldReturnToRootOptions )
    {
		// Notify achievements
		if( Util.isValid( id ) ) {
			// Each time a dialog with a valid id is shown, its DIALOG achievement is ensured.
			GameActorPlayer.instance.achievementMgr.ensureAchievement( AchievementMgr.getAchievementUniqueId( AchievementMgr.AchType.DIALOG, id ) );
		}
        cs.resetAppendIndex();

        foreach (DialogSection ds in dialogSections)
        {
            GameActor actor;
            // Sections without a speaker use defaultActor. Sections whose speaker cannot be found
            // are skipped.
            if( ds.speakerId != null )
            {
                actor = findActorById( ds.speakerId );
            }
            else
            {
                actor = defaultActor;
            }

            if (actor != null)
            {
                cs.appendEvent(EvtActorDialogSection.create(actor, ds, autoPositionCamera));
            }
        }

        // endDialog takes priority over options, so no options event is appended.
        if ( endDialog )
        {
            // end dialog
        }
        else if ( hasDialogOptions() )
        {
            cs.appendEvent( EvtDialogOptions.create( this ) );
        }
        else if( shouldReturnToRootOptions )
        {
            // Returning to the root reads the default actor's NPC def, so defaultActor must be an
            // NPC on this path.
            string dialogId = defaultActor.asNpc().getNpcDef().getCurrentDialogId();
            if( dialogId != null )
            {
                cs.appendEvent( EvtDialogOptions.create( DialogDefMgr.getDialogDef( dialogId ) ) );
            }
        }
        else
        {
        }

		if( enableBye ) {
			GuiDialogOptionPanel.instance.setEnableBye( true );
		}
    }

    protected GameActor findActorById( string actorId )
    {
        // "Player" maps to the player. Any other id is an NPC def id, resolved by finding the
        // scene object named after the def.
        if (actorId == "Player")
        {
            return GameActorPlayer.instance;
        }

        NpcDef npcDef = NpcDefMgr.getNpcDef( actorId );
        if ( npcDef != null )
        {
            GameObject npcObj = GameObject.Find( npcDef.name );
            if ( npcObj != null )
            {
                GameActor npc = npcObj.GetComponent<GameActor>();
                return npc;
            }
        }

        return null;
    }
}
