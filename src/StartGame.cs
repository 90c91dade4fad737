/*
 * Counts Update calls after startup, marks the game manager, player and main camera with
 * DontDestroyOnLoad on the sixth, then loads the MainMenu scene on the seventh.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {
	protected int frameCount = 0;
	// Use this for initialization
	void Start () {
		frameCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		frameCount++;

		if (frameCount == 6) {
			DontDestroyOnLoad(MyGameMgr.getInstance().gameObject);
			DontDestroyOnLoad(GameActorPlayer.instance.gameObject);
			DontDestroyOnLoad(Camera.main.gameObject);
		}
		else if (frameCount == 7) {
			Application.LoadLevel("MainMenu");
		}
	}
}
