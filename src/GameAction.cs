/*
 * Holds one timed character action. init stamps the start time, sets the finish time from the
 * given duration and clears the interrupt flag. For example, a 1.5 s action started at 10 s
 * finishes at 11.5 s. onInterrupt sets the flag only when the action allows interruption.
 */
using UnityEngine;

public class GameAction
{
	public GameActor actor;

	public enum ActionType
	{
		NONE,
		MELEE_ATTACK,
		RANGE_ATTACK,
		MAGIC_ATTACK,
		ABILITY
	}

	public ActionType actionType;
	public string sData;
	public int nData;

	public bool canInterrupt;
	public float timeStart;
	public float timeFinish;

	public bool wasInterrupted;

	public GameAction( GameActor actor, ActionType actionType )
	{
		this.actor = actor;
		this.actionType = actionType;
	}

	public void init( ActionType type, string sData, int nData, bool canInterrupt, float duration )
	{
		actionType = type;
		this.sData = sData;
		this.nData = nData;
		this.canInterrupt = canInterrupt;

		timeStart = Time.time;
		timeFinish = timeStart + duration;

		wasInterrupted = false;
	}

	public virtual void onInterrupt()
	{
		if( ! canInterrupt )
		{
			return;
		}

		wasInterrupted = true;
	}
}
