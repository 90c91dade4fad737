/*
 * Runs a list of tutorial steps when the player stands inside this object's trigger. Entering
 * starts a once-a-second check after one second, and leaving cancels it. The first check that
 * passes shouldStartTutorial marks the tutorial started and launches runTutorial. That coroutine
 * drops steps already recorded as achievements, runs the rest in order and records each finished
 * step, so it is skipped in later runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour, SimpleGUIListener
{
    public string                   tutorialId;
    public bool                     touchOnly;
    public bool                     controllerOnly;


    /// <summary>
    /// Set once and never cleared here, so a component runs its tutorial at most once even though
    /// the periodic check keeps firing.
    /// </summary>
    protected bool                  isStarted;

    public List<TutorialStep>       listSteps = new List<TutorialStep>();

    private void Start()
    {
    }

    public virtual bool shouldStartTutorial()
    {
        if (GameMgr.instance == null)
        {
            return false;
        }
        if (CutScene.cutSceneIsRunning)
        {
            return false;
        }
        if (isStarted)
        {
            return false;
        }
        if (GameActorPlayer.instance.achievementMgr.verifyAchievement(tutorialId))
        {
            return false;
        }
        // With controllerOnly and touchOnly both set, one of these two checks always fails, so the
        // tutorial never starts.
        if (controllerOnly && !InputHandler.hasController)
        {
            return false;
        }
        if (touchOnly && InputHandler.hasController)
        {
            return false;
        }

        return true;
    }

    protected void checkStartTutorial()
    {
        if (shouldStartTutorial())
        {
            startTutorial();
        }
    }

    protected virtual void onStartTutorial()
    {
    }

    protected virtual void onEndTutorial()
    {
    }

    private void startTutorial()
    {
        isStarted = true;
        print("starting tutorial: " + tutorialId);

        onStartTutorial();

        StartCoroutine(runTutorial());
    }

    void OnDestroy()
    {
        if (SimpleGUI.instance != null)
        {
            SimpleGUI.instance.removeListener(this);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
        {
            return;
        }
        // Each entry adds another repeating call; CancelInvoke on exit stops them all but leaves
        // an already running tutorial coroutine going.
        InvokeRepeating("checkStartTutorial", 1, 1);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == MyGameMgr.LAYER_PLAYER)
        {
            CancelInvoke();
        }
    }

    public virtual void onShowTag(string guiTag)
    {
    }

    protected bool hasCompletedStep(string id)
    {
        if (GameActorPlayer.instance.achievementMgr.verifyAchievement(getAchieveId(id)))
        {
            return true;
        }

        return false;
    }

    protected string getAchieveId(string stepId)
    {
        return "__Tutorial" + stepId;
    }


    protected IEnumerator runTutorial()
    {
        yield return new WaitForSeconds(1);

        // remove completed steps
        List<TutorialStep> listRemove = new List<TutorialStep>();
        // Completed steps are collected first and removed afterwards, because removing from
        // listSteps inside its own foreach throws.
        foreach (TutorialStep step in listSteps)
        {
            if (hasCompletedStep(step.id))
            {
                listRemove.Add(step);
            }
        }
        
        foreach (TutorialStep step in listRemove)
        {
            listSteps.Remove(step);
        }


        bool done = false;
        while (!done)
        {
            // A cut scene only holds back the next step; a step already running is not paused.
            if (CutScene.cutSceneIsRunning)
            {
                yield return new WaitForSeconds(2);
            }
            else if (listSteps.Count < 1)
            {
                done = true;
            }
            else
            {
                TutorialStep step = listSteps[0];
                // Only the head of the list is tried, so a step whose shouldStart stays false
                // blocks every step after it.
                if (step.shouldStart())
                {
                    listSteps.Remove(step);

                    step.preInit();
                    step.onInit();
                    // One frame passes before isComplete is first checked, so completion is not
                    // judged in the frame the step was set up.
                    yield return null;

                    while (!step.isComplete())
                    {
                        step.onUpdate();
                        yield return null;
                    }

                    step.onComplete();
                    // Recording the achievement, for example "__Tutorialequip" for step "equip",
                    // lets hasCompletedStep skip this step later; with steps A, B, C and B already
                    // recorded, only A then C run.
                    GameActorPlayer.instance.achievementMgr.ensureAchievement(getAchieveId(step.id));
                    InfoPanel.instance.hideInfoMessage();
                    InfoPanel.instance.hideHilight();
                }
                else
                {
                    yield return new WaitForSeconds(1);
                }
            }

            yield return null;
        }

        onEndTutorial();
    }
}
