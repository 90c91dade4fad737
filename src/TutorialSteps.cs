/*
 * Defines tutorial steps that Tutorial.runTutorial runs one at a time. The runner calls
 * shouldStart, then preInit and onInit, then polls isComplete each frame with onUpdate, then calls
 * onComplete. The base step shows its message in the InfoPanel on onInit and counts as done once
 * that panel is no longer shown. Subclasses call show(false) on GUI elements in preInit or swap in
 * their own completion test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepShowGuiElements : TutorialStep
{
    protected List<SimpleGUIElement> listElem = new List<SimpleGUIElement>();

    public TutorialStepShowGuiElements(string id, string txt) : base(id, txt)
    {
    }

    public void addElement(SimpleGUIElement elem)
    {
        // Duplicates are ignored, so each element gets show(false) only once per preInit.
        if (!listElem.Contains(elem))
        {
            listElem.Add(elem);
        }
    }

    public override void preInit()
    {
        foreach (SimpleGUIElement elem in listElem)
        {
            elem.show(false);
        }
    }
}

public class TutorialStepShowGuiElement : TutorialStep
{
    protected SimpleGUIElement elem;

    public TutorialStepShowGuiElement(string id, string txt, SimpleGUIElement elem) : base(id, txt)
    {
        this.elem = elem;
    }

    public override void preInit()
    {
        elem.show(false);
    }
}

public class TutorialStepViewGuiContainer : TutorialStep
{
    protected string            containerName;
    protected SimpleGUIContainer     elemContainer;

    public TutorialStepViewGuiContainer(string id, string txt, string containerName) : base(id, txt)
    {
        this.containerName = containerName;
    }

    public override void preInit()
    {
        GameObject go = GameObject.Find(containerName);
        // GameObject.Find only finds active objects; if none matches, elemContainer keeps its old
        // value, and a null container makes the step complete at once.
        if (go != null)
        {
            elemContainer = go.GetComponent<SimpleGUIContainer>();
        }
    }

    public override bool isComplete()
    {
        if (elemContainer == null)
        {
            return true;
        }
        if (elemContainer.isEnabled)
        {
            return true;
        }


        return false;
    }
}


public class TutorialStepViewControllerMappings : TutorialStep
{
    public TutorialStepViewControllerMappings(string id, string txt) : base(id, txt)
    {
    }

    public override void preInit()
    {
    }

    /// <summary>
    /// This empty override skips the base onInit, so this step shows no info message and leaves the
    /// highlight as it is.
    /// </summary>
    public override void onInit()
    {
    }

    public override bool isComplete()
    {
        if (GameActorPlayer.instance.attackButton.isEnabled)
        {
            Debug.Log("Tutorial Step Complete");
            return true;
        }
        return false;
    }

}

public class TutorialStepEquipItem : TutorialStep
{
    protected string itemId;

    public TutorialStepEquipItem(string id, string txt, string itemId) : base(id, txt)
    {
        this.itemId = itemId;
    }

    public override void preInit()
    {
    }

    public override bool isComplete()
    {
        ItemDef item = ItemDefMgr.getItemDef(itemId);
        // The slot comes from the item's type; equipping a different item in that slot keeps the
        // step incomplete.
        ItemInstance inst = GameActorPlayer.instance.inventory.getEquippedItem(ItemDefMgr.getEquipSlotFromItemType(item.type));

        if (inst != null && inst.def.id == itemId)
        {
            return true;
        }
        return false;
    }
}

public class TutorialStep
{
    public string   id;
    public string   msg;

    public bool     showHilight;
    public Vector2  posHilight;

    public TutorialStep(string id, string msg)
    {
        this.id     = id;
        this.msg    = msg;
    }

    /// <summary>
    /// Returning false makes the runner wait a second and ask again; later steps never jump ahead
    /// of this one.
    /// </summary>
    public virtual bool shouldStart()
    {
        return true;
    }

    public virtual void preInit()
    {
    }

    public virtual void onInit()
    {
        InfoPanel.instance.showInfoMessage("Tutorial", msg);
        updateHilight();
    }

    public virtual void onUpdate()
    {
    }

    public virtual bool isComplete()
    {
        // The default step ends when the message panel is closed.
        return !InfoPanel.instance.isShown();
    }

    public virtual void onComplete()
    {
    }

    /// <summary>
    /// Must be called before onInit, since updateHilight runs only there; without it onInit hides
    /// any highlight.
    /// </summary>
    public void setHilightInfo(Vector2 pos)
    {
        showHilight = true;
        posHilight  = pos;
    }

    public void updateHilight()
    {
        if (showHilight)
        {
            InfoPanel.instance.showHilight(posHilight, true);
        }
        else
        {
            InfoPanel.instance.hideHilight();
        }
    }

}
