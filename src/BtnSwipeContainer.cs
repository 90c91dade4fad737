/*
 * Slides a GUI container between a hidden and a shown position in response to swipes that start
 * within a screen region. init converts the relative region bounds to pixels, registers this
 * element for swipe events and picks an aspect-specific shown position. processSwipe then filters
 * swipes by start point and length before animating the container over half a second.
 */
using UnityEngine;

public class BtnSwipeContainer : SimpleGUIElement {

	public SimpleGUIContainer targetContainer;
	/// <summary>
	/// Region bounds are fractions of screen width and height; init turns them into pixels.
	/// </summary>
	public float minRelX = 0.3f;
	public float maxRelX = 0.7f;
	public float minRelY;
	public float maxRelY = 0.85f;
	public Vector2 posHidden;
	public Vector2 posShown;
	public bool customShown43;
	public Vector2 posShown43;
	public bool customShown169;
	public Vector2 posShown169;
	
	protected float screenXMin;
	protected float screenXMax;
	protected float screenYMin;
	protected float screenYMax;
	/// <summary>
	/// Set to 4% of screen height in init, for example 43.2 pixels on a 1080-pixel-high screen.
	/// </summary>
	protected float minSwipeDistance;

	public override void init() {
		screenXMin = minRelX * Screen.width;
		screenXMax = maxRelX * Screen.width;
		screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;
		minSwipeDistance = .04f * Screen.height;

		// Falls back to a container on the same object when none is assigned.
		if (targetContainer == null) {
			targetContainer = GetComponent<SimpleGUIContainer>();
		}
		
		SimpleGUI.instance.addSwipeEventElement(this);

		// Only 4:3 and 16:9 have overrides; any other aspect keeps the inspector posShown.
		if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3) {
			if (customShown43) {
				posShown = posShown43;
			}
		}
		else if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect16x9) {
			if (customShown169) {
				posShown = posShown169;
			}
		}
	}

	public override bool processSwipe(Vector2 posStart, Vector2 posEnd) {
		// Rejects swipes that start outside the region or are shorter than minSwipeDistance; in
		// both cases the swipe is not consumed.
		if (!isInMyRect(posStart)) {
			return false;
		}
		if (Vector2.Distance(posStart, posEnd) < minSwipeDistance) {
			return false;
		}
			// A positive y delta shows the container; zero or negative hides it.
			if ((posEnd - posStart).y > 0) {
				moveToShownPos();
			}
			else {
				moveToHiddenPos();
			}
		return true;
	}

	public void moveToShownPos() {
		// Skips the animation when the container already sits at the target position.
		if (targetContainer.relPos == posShown) {
			return;
		}
		targetContainer.animateToPositionGuiRelative(posShown, 0, .5f);
	}
	public void moveToHiddenPos() {
		if (targetContainer.relPos == posHidden) {
			return;
		}
		targetContainer.animateToPositionGuiRelative(posHidden, 0, .5f);
	}

	protected bool isInMyRect(Vector3 pos) {
		if (pos.x < screenXMin) {
			return false;
		}
		if (pos.x > screenXMax) {
			return false;
		}
		if (pos.y < screenYMin) {
			return false;
		}
		if (pos.y > screenYMax) {
			return false;
		}
		return true;
	}
}
