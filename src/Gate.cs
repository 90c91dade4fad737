/*
 * A gate that opens and closes (cut-scenes toggle it through EvtToggleGate). The gate object tGate
 * (this one if unset) slides by openOffset when open; open(true)/close(true) move it over timeMove
 * seconds, open(false)/close(false) put it there at once.
 */
using UnityEngine;
using System.Collections;

public class Gate : MonoBehaviour
{
	public Transform tGate;
	public Vector3 openOffset = new Vector3(0, 4, 0);
	public float timeMove = 2f;
	public bool isOpen;

	protected Vector3 posClosed;

	void Awake()
	{
		if (tGate == null)
		{
			tGate = transform;
		}
		posClosed = isOpen ? tGate.localPosition - openOffset : tGate.localPosition;
	}

	public void open(bool b)
	{
		isOpen = true;
		move(b);
	}

	public void close(bool b)
	{
		isOpen = false;
		move(b);
	}

	protected void move(bool animate)
	{
		StopAllCoroutines();
		if (animate)
		{
			StartCoroutine(doMove());
		}
		else
		{
			tGate.localPosition = isOpen ? posClosed + openOffset : posClosed;
		}
	}

	protected IEnumerator doMove()
	{
		Vector3 posFrom = tGate.localPosition;
		Vector3 posTo = isOpen ? posClosed + openOffset : posClosed;
		float timeElapsed = 0;
		while (timeElapsed < timeMove)
		{
			timeElapsed += Time.deltaTime;
			tGate.localPosition = Vector3.Lerp(posFrom, posTo, timeElapsed / timeMove);
			yield return null;
		}
	}
}
