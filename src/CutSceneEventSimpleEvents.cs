/*
 * Inspector components for building cut scenes, each a CutSceneEventSimple whose createEvent
 * override turns its serialized fields into one CutSceneEvent by calling the matching Evt factory.
 * Most pass their fields straight through. A few do work at the moment the event is built: they
 * look up objects by name with GameObject.Find, copy a transform's position and rotation, or pick
 * between two factory overloads depending on which field is set. Because the lookups and copies
 * happen inside createEvent, later changes to the scene do not reach an event that has already
 * been built.
 */
using UnityEngine;


/// <summary>
/// AddComponentMenu lists the component under CutScenes in the editor's Component menu; every class
/// in this file does the same with its own entry name.
/// </summary>
[AddComponentMenu("CutScenes/EventClearInventory")]

public class EventClearInventory : CutSceneEventSimple
{
    /// <summary>
    /// Has no settings of its own, so each call builds the event from nothing but the factory.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        return EvtClearInventory.create();
    }
}

[AddComponentMenu("CutScenes/EventCreateAnimation")]
public class EventCreateAnimation : CutSceneEventSimple
{
    public string            animName = null;
    public string            objNameToAnimate = null;
    public GameObject        objDestination = null;
    public float             duration = 2.0f;
    public bool              autoPlay = true;

    public override CutSceneEvent createEvent()
    {
        // The object to animate is found by name with GameObject.Find each time the event is
        // built, and Find only returns an active object. A name that matches no active object
        // passes null on to the factory.
        return EvtCreateAnimation.create(animName, duration, GameObject.Find(objNameToAnimate), objDestination, autoPlay);
    }
}

[AddComponentMenu("CutScenes/EventCreateByName")]
public class EventCreateByName : CutSceneEventSimple
{
    public string            evtTypeName = null;

    public override CutSceneEvent createEvent()
    {
        // The event's type is chosen by the string in evtTypeName, so this one component can stand
        // in for any event type that CutSceneEvent.fromTypeName accepts.
        return CutSceneEvent.fromTypeName(evtTypeName);
    }
}

[AddComponentMenu("CutScenes/EventCreateMultiAnimation")]
public class EventCreateMultiAnimation : CutSceneEventSimple
{
    public string            animName = null;
    public string            objNameToAnimate = null;
    public GameObject[]      objDestination = null;
    public float[]           objDestinationTime = null;
    public bool              waitTilComplete = false;
    public bool              autoPlay = true;

    public override CutSceneEvent createEvent()
    {
        // As in the single-destination variant, the object to animate is looked up by name here,
        // once, when the event is built.
        EvtCreateMultiAnimation evt = EvtCreateMultiAnimation.create(animName, GameObject.Find(objNameToAnimate), autoPlay, waitTilComplete);

        // Destination i is paired with time i, and the loop stops at the end of the shorter array.
        // For example, three destinations with two times give two keys, and the third destination
        // is dropped.
        for(int i=0;i<objDestination.Length && i<objDestinationTime.Length;i++)
        {
            evt.addDestKey(objDestination[i], objDestinationTime[i]);
        }
        
        return evt;
    }
}

[AddComponentMenu("CutScenes/EventCreatePrefab")]
public class EventCreatePrefab : CutSceneEventSimple
{
    public GameObject        prefab = null;
    public Transform         tPositionAndRotation = null;
    public string            tNamePositionAndRotation = null;

    public override CutSceneEvent createEvent()
    {
        // An assigned transform wins, and its position and rotation are read now.
        // tNamePositionAndRotation is used only when no transform is assigned.
        if (tPositionAndRotation != null)
        {
            return EvtCreatePrefab.create(prefab, tPositionAndRotation.position, tPositionAndRotation.rotation);
        }
        else
        {
            return EvtCreatePrefab.create(prefab, tNamePositionAndRotation);
        }
    }
}


[AddComponentMenu("CutScenes/EventDelay")]
public class EventDelay : CutSceneEventSimple
{
    public float            duration = 5.0f;

    public override CutSceneEvent createEvent()
    {
        return EvtDelay.create(duration);
    }
}

[AddComponentMenu("CutScenes/EventDestroyObject")]
public class EventDestroyObject : CutSceneEventSimple
{
    public GameObject[]      objectsToDestroy = null;
    public string[]          objectNamesToDestroy = null;

    public override CutSceneEvent createEvent()
    {
        // Objects can be given directly, by name, or both, and both arrays go to the factory
        // unchanged.
        return EvtDestroyObject.create(objectsToDestroy, objectNamesToDestroy);
    }
}

[AddComponentMenu("CutScenes/EventDestroyWorldTarget")]
public class EventDestroyWorldTarget : CutSceneEventSimple
{
    public WorldTarget[] targetsToDestroy = null;
    /// <summary>
    /// The damage type the targets are destroyed with defaults to CRUSH when it is not set in the
    /// inspector.
    /// </summary>
    public ItemDef.DamageType damageType = ItemDef.DamageType.CRUSH;

    public override CutSceneEvent createEvent()
    {
        return EvtDestroyWorldTarget.create(targetsToDestroy, damageType);
    }
}

[AddComponentMenu("CutScenes/EventDismount")]
public class EventDismount : CutSceneEventSimple
{
    public override CutSceneEvent createEvent()
    {
        return EvtDismount.create();
    }
}


[AddComponentMenu("CutScenes/EventFade")]
public class EventFade : CutSceneEventSimple
{
    public bool           waitForFullDuration = false;
    public string         camPosName = null;
    public float          duration = 2.0f;

    public override CutSceneEvent createEvent()
    {
        // The argument order differs from the field order: duration comes first, then the wait
        // flag, then the camera position name.
        return EvtFade.create(duration, waitForFullDuration, camPosName);
    }
}

[AddComponentMenu("CutScenes/EventGrabTeammate")]
public class EventGrabTeammate : CutSceneEventSimple
{
    public string     objectName = null;
    public float      duration = 2.0f;

    public override CutSceneEvent createEvent()
    {
        // The teammate is passed by object name rather than by reference, so resolving that name
        // is left to the event.
        return EvtGrabTeammate.create(objectName, duration);
    }
}


[AddComponentMenu("CutScenes/EventHideGui")]
public class EventHideGui : CutSceneEventSimple
{
    public string[] tagsToHide = null;
    public bool     hideAll = true;

    public override CutSceneEvent createEvent()
    {
        // With hideAll defaulting to true, the tag list is handed over together with that flag,
        // and the event decides how the two combine.
        return EvtHideGui.create(tagsToHide, hideAll);
    }
}

[AddComponentMenu("CutScenes/EventModifyReputation")]
public class EventModifyReputation : CutSceneEventSimple
{
    public int amount = 0;

    public override CutSceneEvent createEvent()
    {
        // amount defaults to 0 and is passed as it stands.
        return EvtModifyReputation.create(amount);
    }
}


[AddComponentMenu("CutScenes/EventMoveObject")]
public class EventMoveObject : CutSceneEventSimple
{
    public string           objName = null;
    public Transform        tPositionAndRotation = null;

    public override CutSceneEvent createEvent()
    {
        // Position and rotation are value types, so the event gets a copy taken now; moving
        // tPositionAndRotation afterwards does not change where the object goes.
        return EvtMoveObject.create(objName, tPositionAndRotation.position, tPositionAndRotation.rotation);
    }
}

[AddComponentMenu("CutScenes/EventNpcAttack")]
public class EventNpcAttack : CutSceneEventSimple
{
    public string               npcName = null;
    public bool                 nameIsTag = false;

    public override CutSceneEvent createEvent()
    {
        // npcName is handed over together with nameIsTag, so the same string field can name an
        // object or a tag.
        return EvtNpcAttack.create(npcName, nameIsTag);
    }
}

[AddComponentMenu("CutScenes/EventNpcDialog")]
public class EventNpcDialog : CutSceneEventSimple
{
    public string           npcName = null;
    public string           dialogId = null;
    public bool             autoPositionCamera = true;

    public override CutSceneEvent createEvent()
    {
        return EvtNpcDialog.create(npcName, dialogId, autoPositionCamera);
    }
}

[AddComponentMenu("CutScenes/EventNpcDialogSimple")]
public class EventNpcDialogSimple : CutSceneEventSimple
{
    public string           txt = null;
    public string           npcName = null;
    public string           voiceClipName = null;
    public float            forceDuration = -1.0f;
    /// <summary>
    /// The emote group defaults to GameModel's default emote group constant rather than an empty
    /// string.
    /// </summary>
    public string           emoteGroup = GameModel.ANIM_GROUP_EMOTE_DEFAULT;         

    public override CutSceneEvent createEvent()
    {
        // The arguments follow the field order: text, NPC name, voice clip, forced duration, emote
        // group.
        return EvtNpcDialogSimple.create(txt, npcName, voiceClipName, forceDuration, emoteGroup);
    }
}

[AddComponentMenu("CutScenes/EventNpcMoveToPlayer")]
public class EventNpcMoveToPlayer : CutSceneEventSimple
{
    public string           npcName = null;
    public float            range = 0.0f;
    public bool             waitTilComplete = false;

    public override CutSceneEvent createEvent()
    {
        // range defaults to 0 and waitTilComplete to false, and both are passed through unchanged.
        return EvtNpcMoveToPlayer.create(npcName, range, waitTilComplete);
    }
}

[AddComponentMenu("CutScenes/EventNpcState")]
public class EventNpcState : CutSceneEventSimple
{
    public string                 npcName = null;
    public bool                   nameIsTag = false;
    public ActorState.StateId     stateId = ActorState.StateId.GUARD;
    public bool                   processImmediately = false;
    /// <summary>
    /// The state data is the inspector-editable ActorStateDataSimple, whose string, float, int,
    /// flag and component fields are read according to the chosen state.
    /// </summary>
    public ActorStateDataSimple   stateData = null;

    public override CutSceneEvent createEvent()
    {
        // The factory takes processImmediately before stateId, which is a different order from the
        // fields.
        return EvtNpcState.create(npcName, nameIsTag, processImmediately, stateId, stateData);
    }
}

[AddComponentMenu("CutScenes/EventPlayAnimation")]
public class EventPlayAnimation : CutSceneEventSimple
{
    public string            animName = null;
    public string            actorNameToAnimate = null;
    public GameObject        objToAnimate = null;
    public bool              useActorModelIfFound = false;
    public bool              waitTilFinished = true;
    public int               animLayer = 1;
    public float             animSpeed = 1.0f;
    /// <summary>
    /// By default the animation plays once on layer 1 at normal speed, and the cut scene waits for
    /// it to finish.
    /// </summary>
    public WrapMode          animWrapMode = WrapMode.Once;

    public override CutSceneEvent createEvent()
    {
        // An assigned objToAnimate takes precedence. actorNameToAnimate is used only when no
        // object is set, and the same playback settings go to whichever overload is chosen.
        if (objToAnimate == null)
        {
            return EvtPlayAnimation.create(animName, actorNameToAnimate, waitTilFinished, animLayer, animSpeed, animWrapMode, useActorModelIfFound);
        }
        else
        {
            return EvtPlayAnimation.create(animName, objToAnimate, waitTilFinished, animLayer, animSpeed, animWrapMode, useActorModelIfFound);
        }
    }
}


[AddComponentMenu("CutScenes/EventPlayAudioClip")]
public class EventPlayAudioClip : CutSceneEventSimple
{
    public AudioClip    clip = null;
    public GameObject   objSource = null;  
    public float        delay = 0.0f;

    public override CutSceneEvent createEvent()
    {
        // Without an explicit source, the clip plays from this component's own GameObject.
        if (objSource == null)
        {
            // The AudioSource is added only if one is missing, so building the event again does
            // not stack sources.
            if (GetComponent<AudioSource>() == null)
            {
                gameObject.AddComponent<AudioSource>();
            }
            // The second GetComponent call finds either the existing source or the one just added,
            // and its rolloff is set to Linear every time the event is built.
            GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
            
            return EvtPlayAudioClip.create(gameObject, clip, delay);
        }
        else
        {
            return EvtPlayAudioClip.create(objSource, clip, delay);
        }
    }
}

[AddComponentMenu("CutScenes/EventPlayerMove")]
public class EventPlayerMove : CutSceneEventSimple
{
    public bool     autoMoveState = true;
    public float    moveSpeedScale = 1.0f;

    public override CutSceneEvent createEvent()
    {
        // The auto move-state flag and the speed scale, which defaults to 1, are passed through
        // unchanged.
        return EvtPlayerMove.create(autoMoveState, moveSpeedScale);
    }
}

[AddComponentMenu("CutScenes/EventQuest")]
public class EventQuest : CutSceneEventSimple
{
    public string           questId = null;
    public string           stepName = null;

    public override CutSceneEvent createEvent()
    {
        // The quest and its step are both identified by string; neither is checked here.
        return EvtQuest.create(questId, stepName);
    }
}

[AddComponentMenu("CutScenes/EventRemoveActor")]
public class EventRemoveActor : CutSceneEventSimple
{
    public bool             nameIsTag = false;
    public string           actorObjName = string.Empty;

    public override CutSceneEvent createEvent()
    {
        // The factory takes the name first, then the flag, which is the reverse of the field
        // order.
        return EvtRemoveActor.create(actorObjName, nameIsTag);
    }
}

[AddComponentMenu("CutScenes/EventRemoveItem")]
public class EventRemoveItem : CutSceneEventSimple
{
    public string           itemId;
    public int              quantity = 1;
    public bool             showMessage = true;

    public override CutSceneEvent createEvent()
    {
        // quantity defaults to 1 and showMessage to true.
        return EvtRemoveItem.create(itemId, quantity, showMessage);
    }
}

[AddComponentMenu("CutScenes/EventSetActorFacing")]
public class EventSetActorFacing : CutSceneEventSimple
{
    public float       angleY = 0.0f;
    public string      actorObjName = "Player";

    public override CutSceneEvent createEvent()
    {
        // The actor defaults to the object named "Player". The factory's third argument is always
        // false from this component.
        return EvtSetActorFacing.create(actorObjName, angleY, false);
    }
}

[AddComponentMenu("CutScenes/EventSetActorHealthAndEnergy")]
public class EventSetActorHealthAndEnergy : CutSceneEventSimple
{
    public bool                nameIsTag = false;
    public string               actorObjName = "Player";
    public bool                 setHealth = false;
    public float                percentHealth;
    public bool                 setEnergy = false;
    public float                percentEnergy;

    public override CutSceneEvent createEvent()
    {
        // Each percentage travels with its own set flag, so health and energy can be set
        // independently.
        return EvtSetActorHealthAndEnergy.create(actorObjName, nameIsTag, setHealth, percentHealth, setEnergy, percentEnergy);
    }
}

[AddComponentMenu("CutScenes/EventSetActorPositionAndFacing")]
public class EventSetActorPositionAndFacing : CutSceneEventSimple
{
    public string          actorObjName = "Player";
    public Transform   tPos = null;
    public bool           updateSeekPosition = false;
    public bool           updateNearbyNpcs = false;
    
    public override CutSceneEvent createEvent()
    {
        // The transform itself is passed, not its position, so the event reads the position when
        // it runs.
        return EvtSetActorPositionAndFacing.create(actorObjName, tPos, updateSeekPosition, updateNearbyNpcs);
    }
}

[AddComponentMenu("CutScenes/EventSetTransformPosition")]
public class EventSetTransformPosition : CutSceneEventSimple
{
    public Transform       tTarget = null;
    public Transform       tPos = null;

    public override CutSceneEvent createEvent()
    {
        // Both transforms are passed as references, like tPos above.
        return EvtSetTransformPosition.create(tTarget, tPos);
    }
}

[AddComponentMenu("CutScenes/EventShowGui")]
public class EventShowGui : CutSceneEventSimple
{
    public string[] tagsToShow = null;
    public bool     showOnly;

    public override CutSceneEvent createEvent()
    {
        // showOnly has no initializer, so it starts false unless set in the inspector.
        return EvtShowGui.create(tagsToShow, showOnly);
    }
}


[AddComponentMenu("CutScenes/EventShowGuiIntro")]
public class EventShowGuiIntro : CutSceneEventSimple
{
    public override CutSceneEvent createEvent()
    {
        // Has no settings, like the other parameterless events here.
        return EvtShowGuiIntro.create();
    }
}

[AddComponentMenu("CutScenes/EventShowInfo")]
public class EventShowInfo : CutSceneEventSimple
{
    public string            title;
    public string            msg;
    public bool              showHilight;
    public Vector2            relPosHilight;
    public bool              flash;

    public override CutSceneEvent createEvent()
    {
        // The highlight position is a Vector2 passed unchanged alongside the title, message and
        // flags.
        return EvtShowInfo.create(title, msg, showHilight, relPosHilight, flash);
    }
}

[AddComponentMenu("CutScenes/EventShowText")]
public class EventShowText : CutSceneEventSimple
{
    public string            gameTextID;
    public string            txtTitle;
    public string            txt;
    public AudioClip         audioClip;
    public bool              stutterText = false;
    public float             duration = 5.0f;

    public override CutSceneEvent createEvent()
    {
        // A valid gameTextID selects the text-id overload. Otherwise the literal title and text
        // are shown. In both branches stutterText is copied onto the event after it is created,
        // because neither factory takes it.
        if (Util.isValid(gameTextID))
        {
            EvtShowText evt = EvtShowText.create(gameTextID, duration, audioClip);
            evt.stutterText = stutterText;
            return evt;
        }
        else
        {
            EvtShowText evt = EvtShowText.create(txtTitle, txt, duration, audioClip);
            evt.stutterText = stutterText;
            return evt;
        }
    }

}


[AddComponentMenu("CutScenes/EventStopAudioClip")]
public class EventStopAudioClip : CutSceneEventSimple
{
    public GameObject   objSource = null;

    public override CutSceneEvent createEvent()
    {
        // objSource is passed as it stands. Unlike EventPlayAudioClip, no AudioSource is set up
        // here.
        return EvtStopAudioClip.create(objSource);
    }
}


[AddComponentMenu("CutScenes/EventToggleGate")]
public class EventToggleGate : CutSceneEventSimple
{
    public Gate     gate = null;
    public bool     shouldBeOpen = true;

    public override CutSceneEvent createEvent()
    {
        // shouldBeOpen defaults to true, so an unchanged component opens the gate.
        return EvtToggleGate.create(gate, shouldBeOpen);
    }
}

[AddComponentMenu("CutScenes/EventTogglePhysics")]
public class EventTogglePhysics : CutSceneEventSimple
{
    public GameObject[] objects = null;
    public bool         enablePhysics = true;

    public override CutSceneEvent createEvent()
    {
        // The factory takes the flag first and the objects second, the reverse of the field order.
        return EvtTogglePhysics.create(enablePhysics, objects);
    }
}

[AddComponentMenu("CutScenes/EventToggleWeaponVisible")]
public class EventToggleWeaponVisible : CutSceneEventSimple
{
    public string actorName = null;
    public bool   showWeapon = false;

    public override CutSceneEvent createEvent()
    {
        // The actor is named by string, and showWeapon defaults to false, which hides the weapon.
        return EvtToggleWeaponVisible.create(actorName, showWeapon);
    }
}

[AddComponentMenu("CutScenes/EventTransferChestContents")]
public class EventTransferChestContents : CutSceneEventSimple
{
    public LootChest chest = null;
    public bool      reverseTransfer = false;

    public override CutSceneEvent createEvent()
    {
        // reverseTransfer defaults to false and is passed with the chest reference.
        return EvtTransferChestContents.create(chest, reverseTransfer);
    }
}

[AddComponentMenu("CutScenes/EventTransformMove")]
public class EventTransformMove : CutSceneEventSimple
{
    public string    objName = null;
    public Transform tDest = null;
    public string    animTurn = null;
    public string    animMove = null;
    public string    animIdle = null;
    public float     speed = 0.5f;
    public bool      faceDirFirst = true;

    public override CutSceneEvent createEvent()
    {
        // faceDirFirst is moved ahead of speed and the destination in the factory's argument list.
        return EvtTransformMove.create(objName, faceDirFirst, speed, tDest, animTurn, animMove, animIdle);
    }
}

[AddComponentMenu("CutScenes/EventTransformShaker")]
public class EventTransformShaker : CutSceneEventSimple
{
    /// <summary>
    /// By default the object named "MainCamera" gets three pulses of power 0.5, each lasting one
    /// second.
    /// </summary>
    public string      objName = "MainCamera";
    public int         numPulses = 3;           
    public float       pulsePower = 0.5f;       
    public float       pulseDuration = 1.0f;

    public override CutSceneEvent createEvent()
    {
        return EvtTransformShaker.create(objName, numPulses, pulsePower, pulseDuration);
    }
}

[AddComponentMenu("CutScenes/EventTriggerSpawn")]
public class EventTriggerSpawn : CutSceneEventSimple
{
    public SpawnNpc[] spawns = null;

    public override CutSceneEvent createEvent()
    {
        // The spawn points are passed as references in the array.
        return EvtTriggerSpawn.create(spawns);
    }
}

[AddComponentMenu("CutScenes/EventWaitForPortalEffect")]
public class EventWaitForPortalEffect : CutSceneEventSimple
{
    public override CutSceneEvent createEvent()
    {
        // Carries no data; the factory builds the event from nothing.
        return EvtWaitForPortalEffect.create();
    }
}
