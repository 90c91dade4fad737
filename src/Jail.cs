/*
 * The jail of a scene. An arrest sends the player into its cell (the _LocJail area) and locks
 * cellLock, the lock on the cell door, which holds him there until he is released (the jailer, or a
 * dialog's RELEASE_JAIL action) or picks it.
 */
using UnityEngine;

public class Jail : MonoBehaviour
{
	public static Jail instance;
	public KeyLock cellLock;

	protected KeyLock.LockLevel cellLockLevel;

	void Awake()
	{
		instance = this;
		cellLockLevel = cellLock.lockLevel;
	}

	public void onSendToJail()
	{
		cellLock.lockLevel = cellLockLevel;
	}

	public void onReleaseJail()
	{
		cellLock.unlock();
	}
}
