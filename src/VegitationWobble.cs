/*
 * Makes the object sway by scaling its height along a sine wave around the height it had at Start.
 * With wobbleAmount 0.2, the height swings between 0.8 and 1.2 times that value.
 */
using UnityEngine;

public class VegitationWobble : MonoBehaviour {
    private float yScale;
	private float counter = 0;
	public float wobbleSpeed = 1;
	public float wobbleAmount = 0.2f;
	
	// Use this for initialization
	void Start () {
        yScale = transform.localScale.y;
	}
	
	// Update is called once per frame
	void Update () {
		counter += Time.deltaTime;
		transform.localScale = new Vector3(transform.localScale.x, yScale + Mathf.Sin(counter * wobbleSpeed) * wobbleAmount * yScale, transform.localScale.z);
	}
}
