/*
 * Cooldown of an actor's action (attack, move, effect tick, turret shot): ready at once when made,
 * then ready again interval seconds after each reset. setMinDelayFromNow holds it for at least the
 * given time (hit interrupts, knockdowns, animations).
 */
using UnityEngine;

public class ActionTimer
{
	protected float interval;
	protected float timeNextAction = 0f;

	public ActionTimer(Actor actor, float interval)
	{
		this.interval = interval;
	}

	public bool isReady()
	{
		return Time.time >= timeNextAction;
	}

	public void reset()
	{
		timeNextAction = Time.time + interval;
	}

	public void resetWithInterval(float interval)
	{
		this.interval = interval;
		reset();
	}

	public void setMinDelayFromNow(float delay)
	{
		timeNextAction = Mathf.Max(timeNextAction, Time.time + delay);
	}

	public float getTimeTilNextAction()
	{
		return Mathf.Max(0f, timeNextAction - Time.time);
	}
}
