/*
 * Base for states run by StateMachine. stateId identifies the state, isValid defaults to true, and
 * the enter, leave and update hooks do nothing until overridden. StateMachine stamps lastTimeEnter
 * and lastTimeLeave.
 */
using UnityEngine;

public class StateBase
{
    /// <summary>
    /// Must be unique within one StateMachine, since addState rejects repeats.
    /// </summary>
    public int stateId;
    public float lastTimeEnter;
    public float lastTimeLeave;

    public StateBase(int stateId)
    {
        this.stateId = stateId;
    }
    public virtual bool isValid()//asks if this state is relevant at this point/situtation
    {
        return true;
    }
    public virtual void onEnter(StateMachine sm)
    {
    }
    public virtual void onLeave(StateMachine sm)
    {
    }
    public virtual void update(StateMachine sm)
    {
    }
}
