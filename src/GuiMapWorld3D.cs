/*
 * The 3D world map: each GuiButtonWorldLoc on it registers here; only locations the player has discovered
 * (achievement LOCATION_<id>) are shown, checked again each time the map's tag is shown. A tap (or the
 * controller's select at the screen centre) on a shown location, seen through the map camera, leaves the paused
 * menu and fast-travels there when the player can travel; hovering tints the location under the point.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiMapWorld3D : MonoBehaviour, SimpleGUIListener
{
	public static GuiMapWorld3D instance;
	public static string TUTORIAL_WORLD_MAP = "__TutorialWorldMap";

	public Camera camMap;
	public string guiTag = "GuiMap";
	public float travelFadeTime = 1f;
	public Color colorHover = Color.yellow;

	protected List<GuiButtonWorldLoc> listButtons = new List<GuiButtonWorldLoc>();
	protected GuiButtonWorldLoc btnHover;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		SimpleGUI.instance.addListener(this);
	}

	public void addWorldLocButton(GuiButtonWorldLoc btn)
	{
		listButtons.Add(btn);
		showIfDiscovered(btn);
	}

	public void onShowTag(string tag)
	{
		if (tag != guiTag)
			return;

		foreach (GuiButtonWorldLoc btn in listButtons)
		{
			showIfDiscovered(btn);
		}
	}

	protected bool isDiscovered(GuiButtonWorldLoc btn)
	{
		return GameActorPlayer.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, btn.locationId));
	}

	protected void showIfDiscovered(GuiButtonWorldLoc btn)
	{
		bool show = isDiscovered(btn);
		btn.GetComponent<Renderer>().enabled = show;
		if (btn.btnMesh != null)
		{
			btn.btnMesh.enabled = show;
		}
	}

	protected GuiButtonWorldLoc findButton(Vector2 pos)
	{
		foreach (GuiButtonWorldLoc btn in listButtons)
		{
			Renderer rend = btn.btnMesh != null ? btn.btnMesh : btn.GetComponent<Renderer>();
			if (!rend.enabled)
				continue;

			Vector2 p1 = camMap.WorldToScreenPoint(rend.bounds.min);
			Vector2 p2 = camMap.WorldToScreenPoint(rend.bounds.max);
			if (new RectLL(p1.x, p1.y, p2.x - p1.x, p2.y - p1.y).Contains(pos))
				return btn;
		}
		return null;
	}

	public void onHover(Vector2 pos)
	{
		GuiButtonWorldLoc btn = findButton(pos);
		if (btn == btnHover)
			return;

		if (btnHover != null)
			btnHover.GetComponent<Renderer>().material.color = Color.white;
		if (btn != null)
			btn.GetComponent<Renderer>().material.color = colorHover;
		btnHover = btn;
	}

	public void onSelect(Vector2 pos, int fingerId)
	{
		GuiButtonWorldLoc btn = findButton(pos);
		if (btn == null)
			return;

		LocationDef def = LocationDefMgr.getLocationDef(btn.locationId);
		if (!def.allowFastTravel || !GameActorPlayer.instance.canFastTravel())
		{
			MyGameMgr.getInstance().showMessage("You can't travel from here now.");
			return;
		}

		GameActorPlayer.instance.achievementMgr.ensureAchievement(TUTORIAL_WORLD_MAP);
		if (GameMgr.instance.isGamePaused())
		{
			GameMgr.instance.unpauseGame();
		}
		MyGameMgr.getInstance().travelToLocation(def, travelFadeTime);
	}
}
