/*
 * Runs an in-game animation viewer for objTarget. OnGUI lists one button per animation state and
 * plays the clicked one immediately, once or looped as the Loop toggle says. It shows the state's
 * time against its length and sets Time.timeScale from a slider. Update spins the target about its
 * up axis while the left mouse button is held.
 */
using UnityEngine;

public class AnimationTool : MonoBehaviour {
	public GameObject objTarget;
	public GameObject objPrimary;
	public GameObject objSecondary;
	
	private bool showPrimary = true;
	private bool showSecondary = true;
	
	private bool pan = false;
	private Vector2 lastTouchPosMouse;
	private bool loopAnim = false;
	private string animName = null;
	
	
	// Use this for initialization
	void Start () {
		GameModel gm = objTarget.GetComponent<GameModel>();
		
		if (gm != null) {
			gm.setKinematic(true);
		}
	}
	
	void OnGUI () {
		if (objTarget.GetComponent<Animation>()) {
			int offsetY = 35;
			int offsetX = 5;
			int count = 0;
			foreach (AnimationState state in objTarget.GetComponent<Animation>()) {
				if (state != null && GUI.Button(new Rect(offsetX, offsetY, 150, 30), state.name)) {
					objTarget.GetComponent<Animation>().Stop();
					if (loopAnim) {
						state.wrapMode = WrapMode.Loop;						
					}
					else {
						state.wrapMode = WrapMode.Once;	
					}
					objTarget.GetComponent<Animation>().CrossFade(state.name, 0.0f);
					animName = state.name;
				}
				
				count += 1;
				
				// Buttons fill columns of 20. The second column starts 155 px to the right, and
				// the later ones jump to the right screen edge. For example, the 21st button lands
				// at x=160, y=35, since y is not advanced on the wrapping step.
				if (count == 20) {
					offsetX += 155;
					offsetY = 35;
				}
				else if (count == 40) {
					offsetX = Screen.width - 320;
					offsetY = 35;
				}
				else if (count == 60) {
					offsetX = Screen.width - 155;
					offsetY = 35;
				}
				else {
					offsetY += 30;
				}
			}
		}
		
		loopAnim = GUI.Toggle(new Rect(200, 5, 100, 30), loopAnim, "Loop");
		
		if (animName != null) {
			GUI.Label(new Rect(300, 5, 160, 30), "" + objTarget.GetComponent<Animation>()[animName].time + " / " + objTarget.GetComponent<Animation>()[animName].length);
		}
		
		
		GUILayout.BeginArea(new Rect(0, Screen.height-30, 200, 60));
		GUILayout.BeginHorizontal();
		Time.timeScale = GUILayout.HorizontalSlider (Time.timeScale, 0.0f, 1.0f);
		GUILayout.Box("TimeScale: " + Time.timeScale.ToString("{0.00}"));
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		if (objPrimary != null) {
			GameUtil.setActiveState(objPrimary, showPrimary);
		}
		
		if (objSecondary != null) {
			GameUtil.setActiveState(objSecondary, showSecondary);
		}
	}
	
	void Update () {
		if (pan) {
			Vector2 currentPos = Input.mousePosition;
			
			Vector2 dir = currentPos - lastTouchPosMouse;
			
			lastTouchPosMouse = (Vector2)Input.mousePosition;
			
			// dir.x is the horizontal mouse travel in pixels since the last frame, so 10 px over a
			// 0.02 s frame turns the target by 10*0.02*-30 = -6 degrees.
			objTarget.transform.Rotate(Vector3.up, dir.x * Time.deltaTime * -30.0f);
		}
		
		// The press is handled after the pan step, so the first frame only records the start point
		// and rotation begins on the next frame.
		if (Input.GetMouseButtonDown(0)) {
			pan = true;
			lastTouchPosMouse = (Vector2)Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0)) {
			pan = false;
		}
	}
}
