/*
 * Keeps a list of states with unique integer ids and at most one current state. setState leaves
 * the current state (onLeave, then the lastTimeLeave stamp) before entering the new one (onEnter,
 * then the lastTimeEnter stamp). reset and clearStates leave the current state without entering
 * another. onFrame is empty, so it never calls the states' update hooks.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateMachine : GameBehaviour
{
    protected StateBase currentState = null;
    protected List<StateBase> listStates = new List<StateBase>();

    void Awake()
    {
        GameMgr.registerGameBehaviour(this);
        updateFrame = true;
    }
    public override void onFrame()
    {
    }
    public void addState(StateBase sb)
    {
        // The first state added with a given id is kept, and later ones are only logged.
        StateBase stateTest = getStateById(sb.stateId);
        if (stateTest != null)
        {
            print("tried to add duplicate stateId: " + sb.stateId);
            return;
        }
        listStates.Add(sb);
    }
    public void reset()
    {
        if (currentState != null)
        {
            currentState.onLeave(this);
            // The stamp follows onLeave, so inside onLeave lastTimeLeave still holds the previous
            // leave time.
            currentState.lastTimeLeave = Time.time;
        }
        currentState = null;
    }
    public void clearStates()
    {
        if (currentState != null)
        {
            currentState.onLeave(this);
            currentState.lastTimeLeave = Time.time;
        }
        currentState = null;
        listStates.Clear();
    }
    public StateBase getStateById(int id)
    {
        // Linear search. It returns null when no state has the id.
        foreach (StateBase state in listStates)
        {
            if (state.stateId == id)
                return state;
        }
        return null;
    }
    public void setState(int id)
    {
        if (currentState != null)
        {
            if (currentState.stateId != id)
            {
                currentState.onLeave(this);
                currentState.lastTimeLeave = Time.time;
            }
            else
            {
                // Asking for the current id again does nothing, so onEnter is not re-run.
                return;
            }
        }

        currentState = getStateById(id);
        // For an unknown id, the old state has already been left, so the machine ends with no
        // current state and logs the ids it has.
        if (currentState == null)
        {
            print("StateNotFound : " + id);
            print("states available: ");
            foreach (StateBase state in listStates)
            {
                print("State: " + state.stateId);
            }
            return;
        }

        // onEnter runs before the stamp, so it can still read the previous entry time.
        currentState.onEnter(this);
        currentState.lastTimeEnter = Time.time;
    }
}
