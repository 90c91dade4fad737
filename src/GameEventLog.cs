/*
 * Queues short text messages and shows them one at a time through a SimpleText. onGameEvent
 * appends a message unless it equals the last one queued. onUpdate starts a display coroutine for
 * the oldest message only while isReady is set, and the coroutine sets isReady again after hiding
 * the text, so two messages are never on screen together. Loading a game empties the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoggableGameEvent {
	public int type;
	public string s;
	public float duration;
}

public class GameEventLog : GameBehaviour {

    public static GameEventLog instance;

	public static float defaultEventLogDuration = 4.0f;

	public SimpleText txtEvent;

	protected List<LoggableGameEvent> listEvents = new List<LoggableGameEvent>();
	/// <summary>
	/// False while a message is on screen.
	/// </summary>
	protected bool isReady = true;

	void Awake () {
		instance = this;
        GameMgr.registerGameBehaviour(this, 1);
	}


	public override void onGameInit( InitLevel initLevel) {
        if (initLevel == InitLevel.INIT_LEVEL_CORE)
        {
            isReady = true;
        }
	}

	public override void onGameLoad() {
        // clear list on new game, and on loading.
		listEvents.Clear();
		isReady = true;
	}

	public void onGameEvent ( string s) {
		onGameEvent( s, defaultEventLogDuration );
	}

	public void clear()
	{
		listEvents.Clear();
	}

	public void onGameEvent ( string s, float duration ) {
		if ( listEvents.Count > 0 )  {
			LoggableGameEvent last = listEvents[listEvents.Count - 1];
			// Only the last queued message is compared, so "A", "B", "A" keeps all three. Once a
			// message has left the queue, the same text can be queued again.
			if ( last.s == s )  {
				return;
			}
		}

		LoggableGameEvent ge = new LoggableGameEvent();
		ge.s = s;
		ge.duration = duration;
		listEvents.Add ( ge );
	}

	public override void onUpdate() {
		if ( listEvents.Count > 0 && isReady )  {
			isReady = false;
			LoggableGameEvent ge = listEvents[0];
			listEvents.RemoveAt( 0 );
			StartCoroutine ( displayEvent ( ge.s, ge.duration ) );
		}
	}

	IEnumerator displayEvent ( string s, float duration ) {
		txtEvent.setText ( s );
		txtEvent.show ( true );
		yield return new WaitForSeconds( duration );
		txtEvent.hide ( true );
		// One frame passes between hiding a message and allowing the next one.
		yield return null;
		isReady = true;
		yield return null;
	}
}
