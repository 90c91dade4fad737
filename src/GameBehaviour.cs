/*
 * Base of every component the game manager drives. A subclass registers itself with
 * GameMgr.registerGameBehaviour (in Awake or Start) and overrides the callbacks it needs:
 * onGameInit once per init level after its scene has loaded, onUpdate at its registered interval,
 * onFrame every frame when updateFrame is set, onGameTick on each game clock tick, onSceneChange
 * before the scene is left, onGameSave / onGameLoad around a save or load, and onGameUnpause.
 * The actor state ids live here too, so the actor state managers can name them without a prefix
 * and as ActorState.StateId alike.
 */
using UnityEngine;

public class GameBehaviour : MonoBehaviour
{
	public enum InitLevel
	{
		INIT_LEVEL_CORE,
		ZERO,
		ONE,
		TWO,
		THREE
	}

	public enum StateId
	{
		NONE,
		GUARD,
		ROAM,
		PATROL,
		WORK,
		JOURNEY,
		LEAD,
		FOLLOW,
		WAIT,
		GREET,
		TALK,
		TURN,
		FREEZE,
		APPROACH,
		CHARGE,
		CIRCLE_LEFT,
		CIRCLE_RIGHT,
		CLOSE_MELEE,
		READY_MELEE,
		READY_RANGED,
		RANGED_ATTACK,
		RANGED_ATTACK_LEFT,
		RANGED_ATTACK_RIGHT,
		LUNGE,
		FLURRY,
		TAUNT,
		DEFEND,
		COVER,
		RETREAT,
		FLEE,
		CUSTOM_ACTION1,
		CUSTOM_ACTION2,
		CUSTOM_ATTACK1,
		DEAD,
		DEAD_REMOVE
	}

	public bool updateFrame;

	public virtual void onGameInit(InitLevel level)
	{
	}

	public virtual void onUpdate()
	{
	}

	public virtual void onFrame()
	{
	}

	public virtual void onGameTick()
	{
	}

	public virtual void onSceneChange()
	{
	}

	public virtual void onGameSave()
	{
	}

	public virtual void onGameLoad()
	{
	}

	public virtual void onGameUnpause()
	{
	}
}
