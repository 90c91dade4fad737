/*
 * An elevator car riding between where it starts and that place + moveOffset. When the player steps
 * in (its trigger) it carries him to the other stop in timeMove seconds. playerInElevator is set while
 * he is inside, so NPCs following him keep walking up to him (ActorStateMgr).
 */
using UnityEngine;
using System.Collections;

public class Elevator : MonoBehaviour
{
	public static bool playerInElevator;
	public Vector3 moveOffset = new Vector3(0, 10, 0);
	public float timeMove = 5f;

	protected Vector3 posStart;
	protected bool atStart = true;
	protected bool isMoving;

	void Awake()
	{
		posStart = transform.position;
		playerInElevator = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer != MyGameMgr.LAYER_PLAYER)
		{
			return;
		}
		playerInElevator = true;
		if (!isMoving)
		{
			StartCoroutine(doMove());
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == MyGameMgr.LAYER_PLAYER)
		{
			playerInElevator = false;
		}
	}

	protected IEnumerator doMove()
	{
		isMoving = true;
		Vector3 posFrom = transform.position;
		Vector3 posTo = atStart ? posStart + moveOffset : posStart;
		float timeElapsed = 0;
		while (timeElapsed < timeMove)
		{
			timeElapsed += Time.deltaTime;
			Vector3 pos = Vector3.Lerp(posFrom, posTo, timeElapsed / timeMove);
			if (playerInElevator)
			{
				GameActorPlayer.instance.getCharacterController().Move(pos - transform.position);
			}
			transform.position = pos;
			yield return null;
		}
		atStart = !atStart;
		isMoving = false;
	}
}
