/*
 * Touch-driven camera panning and zoom. Each navigateActiveContinued call adds one touch's
 * position and delta to the frame's lists; one touch pans, and two pinch along the view direction.
 * LateUpdate applies the move to tFollow, clamps its height, clears the lists and eases this
 * transform toward tFollow.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewUtil : MonoBehaviour {
	public static ViewUtil instance;
	
	public float minHeight = 50;
	public float maxHeight = 100;
	public float moveSpeed = 5;
	public float dampFactor = 6;
	
	public Transform tFollow;
	protected Transform myTransform;
	protected Transform tCam;//the transform of the camera
	
	protected Vector3 movePos;//the delta
	
	protected float tmp;
	protected List<Vector3> listPos = new List<Vector3>();
	protected List<Vector3> listDelta = new List<Vector3>();
	
	void Awake()
	{
		instance = this;
		
		myTransform = transform;
		tCam = myTransform;
	}
	
	public void navigateActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		listPos.Add(pos);
		listDelta.Add(posDelta);
		tmp = 0;
		float thrustForceFactor = 1;//accounts for effect of forces on z
		
		// Only the first touch of a frame pans here; a second call in the same frame takes the
		// pinch branch, which replaces movePos.
		if(listDelta.Count < 2)
		{
			movePos = Vector3.zero;
			//x axis .. move perpendicularly
			if(Mathf.Abs(posDelta.x) > 0)
			{
				tmp = posDelta.x * moveSpeed * Time.deltaTime * thrustForceFactor;
				movePos += tCam.right * -tmp;
			}
			
			//y axis ..move "forward/back" (South/North)
			if(Mathf.Abs(posDelta.y) > 0)
			{
				tmp = posDelta.y * moveSpeed * Time.deltaTime * thrustForceFactor;
				Vector3 v = tCam.forward;
				v.y = 0;
				v.Normalize();
				movePos += v * -tmp;
			}
		}
		else if(listDelta.Count == 2)
		{
			float pinchDelta = 0;
			// pinch
			
			Vector2 posMid = listPos[0] + listPos[1];
			posMid *= 0.5f;
			for(int i=0; i<2; i++)
			{
				// Each touch's motion away from the midpoint counts as positive, so spreading the
				// fingers gives a positive pinchDelta and moves forward, while pinching in moves
				// back.
				if(listPos[i].x > posMid.x)
				{
					pinchDelta += listDelta[i].x;
				}
				else
				{
					pinchDelta += -listDelta[i].x;
				}
				
				if(listPos[i].y > posMid.y)
				{
					pinchDelta += listDelta[i].y;
				}
				else
				{
					pinchDelta += -listDelta[i].y;
				}
			}
			
			movePos = myTransform.forward * pinchDelta * Time.deltaTime * moveSpeed;
		}
	}
	
	void LateUpdate () {
		listPos.Clear();
		listDelta.Clear();
		tFollow.position += movePos;
		if(tFollow.position.y < minHeight)
		{
			tFollow.position = new Vector3(tFollow.position.x,minHeight,tFollow.position.z);
		}
		else if(tFollow.position.y > maxHeight)
		{
			tFollow.position = new Vector3(tFollow.position.x,maxHeight,tFollow.position.z);
		}
		// Resetting movePos stops drift once the touches end. The camera then closes deltaTime
		// times dampFactor of the remaining gap each frame, about 10 percent at 60 fps with
		// dampFactor 6.
		movePos = Vector3.zero;
		
		//lerp the camera to show the new positon
		tCam.position = Vector3.Lerp(tCam.position,tFollow.position,Time.deltaTime * dampFactor);
	}
	
}
