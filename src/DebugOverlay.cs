/*
 * Editor-only debug strip that lets the time scale be dragged between 0 and 10 or reset to 1, and
 * shows it alongside the game-time description.
 */
using System;
using UnityEngine;

public class DebugOverlay : MonoBehaviour
{
	public bool showDebugGui;

	private void Start()
	{
		// Outside the editor the component removes itself; in the editor it survives scene loads.
		if (!Application.isEditor)
		{
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if (!this.showDebugGui)
		{
			return;
		}
		// This is a 360 by 20 bar, centered horizontally along the bottom edge of the screen.
		GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 180), (float)(Screen.height - 20), 360f, 20f));
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		if (GUILayout.Button("Reset", new GUILayoutOption[0]))
		{
			Time.timeScale = 1f;
		}
		Time.timeScale = GUILayout.HorizontalSlider(Time.timeScale, 0f, 10f, new GUILayoutOption[0]);
		GUILayout.Box("Time: " + Time.timeScale.ToString("{0.00}") + " " + MyGameMgr.getTimeDesc(MyGameMgr.gameTick), new GUILayoutOption[0]);
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
