/*
 * A Unity GUI container that lays out its child elements vertically, horizontally or in a grid, or
 * leaves them where they are. It can draw a background quad, highlight a selected child and scroll
 * its contents by dragging. init must run first: it computes the world size that the background
 * quad uses and registers the container with SimpleGUI. layout positions the children and resets
 * both the selection and the scroll state. The pointer callbacks start and stop the
 * scrollContainer coroutine, which reads the drag input that processActiveContinued stores in
 * scrollY.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleGUIContainerOld")]
public class SimpleGUIContainerOld : SimpleGUIElement {
	/// <summary>
	/// FIXED falls through layout's mode checks without moving any child, so children keep the
	/// positions they set themselves.
	/// </summary>
	public enum LayoutMode {
			VERTICAL,
			HORIZONTAL,
			GRID,
			FIXED,
	}

	// parameters
	public float relBorder = 0.02f;
	public float relPadding = 0.02f;
	public bool showBackground = false;
	public Material matBackground;
	public bool clipContents = false;
	public LayoutMode layoutMode = LayoutMode.VERTICAL;
	public bool layoutAlignCenter = false;
	public Vector2 relSize;
	protected Vector2 size;
	public int gridSize = 2;
	public bool autoResize = false;
	public bool scrollable = false;
	public bool enableSelection = false;
	public bool resetSelectionOnScroll = true;
	public ContainerListener containerListener;

	public Material matHilight;

	public float speed = 0.4f; // max scrolling speed
	public float maxAcceleration = 0.1f;
	public float followSpeed = 0.2f; // how fast it follows the target
	public Vector3 translationVector = new Vector3(0f, 1f, 0f);

	//animation
	public bool scrollWheelAcceleration = true; // acceleration based on time between wheel steps
	
	// variables
	protected SimpleGUIElement selection;
	protected Vector4 myClipRect;

	// children
	protected SimpleQuad quadBg;
	protected SimpleQuad quadHilight;

	/// <summary>
	/// The initialized guard makes repeated calls do nothing. size must be computed before
	/// createBackground, because the background quad copies it.
	/// </summary>
	public override void init() {
		if (initialized) {
			return;
		}
		
		base.init();
		size = screenSizeToWorldSize(relToScreen(relSize));
		
		if (showBackground) {
			createBackground();
		}
		if (enableSelection) {
			createHilight();
		}
		
		// The second argument to addElement is true only when the container needs selection or
		// scrolling.
		if (enableSelection || scrollable) {
			SimpleGUI.instance.addElement(this, true);
		}
		else {
			SimpleGUI.instance.addElement(this, false);
		}
		
		}
	
	/// <summary>
	/// The background shares the container's anchor and layer, sits at zero relative position, and
	/// is left out of auto layout so the container's own layout passes skip it.
	/// </summary>
	protected void createBackground() {
		GameObject containerBg = new GameObject("ContainerBackground");
		quadBg = (SimpleQuad) containerBg.AddComponent(typeof(SimpleQuad));
		quadBg.mat = matBackground;
		quadBg.size = size;
		quadBg.anchorPoint = anchorPoint;
		quadBg.guiLayer = guiLayer;
		quadBg.relPos = Vector2.zero;
		quadBg.useAutoLayout = false;
		containerBg.transform.parent = myTransform;
		quadBg.init();
	}
	
	/// <summary>
	/// Without matHilight, quadHilight stays null, and every highlight step in setSelection is
	/// skipped. The quad gets no size here; setSelection sizes it for each selected child.
	/// </summary>
	protected void createHilight() {
		if (matHilight != null) {
			GameObject containerHilight = new GameObject("ContainerHilight");
			quadHilight = (SimpleQuad) containerHilight.AddComponent(typeof(SimpleQuad));
			quadHilight.mat = matHilight;
			quadHilight.anchorPoint = anchorPoint;
			quadHilight.guiLayer = guiLayer+1;
			quadHilight.relPos = Vector2.zero;
			quadHilight.useAutoLayout = false;
			containerHilight.transform.parent = myTransform;
			quadHilight.init();
		}
	}
	
	/// <summary>
	/// Children and the label are shown before layout runs, then the screen rect is recomputed and
	/// any show effect runs last.
	/// </summary>
	public override void show(bool immediate) {
		isEnabled = true;
		if (containerListener != null) {
		}

			foreach (SimpleGUIElement child in listChildren) {
				child.show(immediate);
			}
		
		if (textLabel != null) {
			textLabel.show(immediate);
		}
		
		onShow();
		
		layout();
		
		calcScreenRect();
		
		if (effectShow != null) {
			effectShow.execute(this);
		}
	}

	// function implemented by the child class
	public override void onShow() {
		// Every child receives the same clip rect stored in myClipRect.
		if (clipContents) {
			foreach (SimpleGUIElement child in listChildren) {
				child.setClipRect(myClipRect);
			}
		}
	}
	
	public override void hide(bool immediate) {
		isEnabled = false;
		if (containerListener != null) {
		}
		
		// When a hide effect exists and the hide is not immediate, only the effect runs, and this
		// call does not hide the children or the label and does not call onHide.
		if (effectHide != null && !immediate) {
			effectHide.execute(this);
		}
		else {
			foreach (SimpleGUIElement child in listChildren) {
				child.hide(immediate);
			}
			
			if (textLabel != null) {
				textLabel.hide(immediate);
			}
			
			onHide();
		}
	}

	// function implemented by the child class
	public override void onHide() {
		
	}
	

	public void animateToPositionGuiRelative2(Vector2 relPos, float delayTime, float animTime) { 
		StartCoroutine(AnimatePositionContainerGui(relPos, delayTime, animTime));
	}

	/// <summary>
	/// First waits delayTime seconds of real time, then on each frame moves relPos a fraction t of
	/// the remaining distance toward the target. Since t grows with elapsed time and is capped at
	/// 1, the final step lands exactly on targetRelPos.
	/// </summary>
	public IEnumerator AnimatePositionContainerGui(Vector2 targetRelPos, float delayTime, float animTime) {
		bool done = false;
		float currentTime = delayTime;
		while (!done) {
			if (currentTime <= 0) {
				done = true;
			}
			else {
				yield return null;
			}

			currentTime -= SimpleGUI.instance.timeDeltaReal;
		}
		
		done = false;
		currentTime = 0f;
		float t;
		while (!done) {
			t = currentTime/animTime;
			if (t >= 1f) {
				t = 1f;
				done = true;
			}
			relPos = Vector2.Lerp(relPos, targetRelPos, t);
			currentTime += SimpleGUI.instance.timeDeltaReal;
			layout();
			yield return null;
		}
		layout();
	}
	
	/// <summary>
	/// Orders listChildren with SimpleGUIElement.Compare. Layout and selection indices follow this
	/// order.
	/// </summary>
	public void sortElements() {
		Util.InsertionSort<SimpleGUIElement>(listChildren, SimpleGUIElement.Compare);
	}
	
	public List<SimpleGUIElement> getChildren() {
		return listChildren;
	}

	/// <summary>
	/// Children are laid out before the container measures them, so calcScreenRect and the layout
	/// modes read up-to-date child rects.
	/// </summary>
	public override void layout() {
		updatePosition();
		sortElements();
		
			foreach (SimpleGUIElement child in listChildren) {
				child.layout();
			}
			
		calcScreenRect();
			
		if (layoutMode == LayoutMode.VERTICAL) {
			layoutVertical();
		}
		else if (layoutMode == LayoutMode.HORIZONTAL) {
			layoutHorizontal();
		}
		else if (layoutMode == LayoutMode.GRID) {
			layoutGrid();
		}
		else if (layoutMode == LayoutMode.FIXED) {
		}
		
		// The rect is computed again after the children have moved, so an auto-resizing background
		// covers their final bounds.
		if (showBackground) {
			calcScreenRect();
			if (autoResize) {
				Vector2 newSize = screenSizeToWorldSize(r.getSize());
				quadBg.setSize(newSize);
			}
			quadBg.updatePosition();
		}
		
		// Every layout clears the selection, because the child positions the highlight used may
		// have changed.
		if (enableSelection) {
			setSelection(-1); // hides hilight
		}
	}
	
	/// <summary>
	/// r is stored as left, bottom, width and height, as the Set call for the first child shows.
	/// </summary>
	public override void calcScreenRect() {
		if (listChildren.Count < 1) { // no childs, dimensions are 0
			r.Set(0f, 0f, 0f, 0f);
			return;
		}
		
		// With autoResize, the rect starts as the first child's rect, merges each later child's
		// rect, and then grows by twice the border in each axis.
		if (autoResize) {
			int count = 0;
			foreach (SimpleGUIElement elem in listChildren) {
				RectLL childRect = elem.r;
				if (count == 0) { // first elem: container is exactly the same as elem
					r.Set(childRect.left, childRect.bottom, childRect.getWidth(), childRect.getHeight());
				}
				else {
					r.merge(childRect);
				}
				count++;
			}
			Vector2 borderSize = getBorderScreenOffset();
			r.expand(borderSize.x*2f, -borderSize.y*2f);
		}
		else {
			// guiToScreen(relPos) gives the top edge, so the bottom is that y minus the height.
			Vector2 screenPos = guiToScreen(relPos);
			Vector2 screenSize = relToScreen(relSize);
			r.Set(screenPos.x, screenPos.y - screenSize.y, screenSize.x, screenSize.y);
		}
	}
	
	public Vector2 getBorderScreenOffset() {
		return relToScreen(new Vector2(relBorder, -relBorder));
	}
	
	public Vector2 getBorderRelOffset() {
		return new Vector2(relBorder, -relBorder);
	}
	
	/// <summary>
	/// Width and height are maximised independently, so they can come from different children. Only
	/// auto-layout children count, and with none the result is zero.
	/// </summary>
	protected virtual Vector2 getMaxDims() {
		Vector2 maxDims = Vector2.zero;
		foreach (SimpleGUIElement elem in listChildren) {
			if (!elem.useAutoLayout) {
				continue;
			}
			if (elem.r.getWidth() > maxDims.x) {
				maxDims.x = elem.r.getWidth();
			}
			if (elem.r.getHeight() > maxDims.y) {
				maxDims.y = elem.r.getHeight();
			}
		}
		return maxDims;
	}
	
	/// <summary>
	/// Stacks auto-layout children downward from the inherited position plus the border. Children
	/// outside auto layout only refresh their own position.
	/// </summary>
	protected virtual void layoutVertical() {
		Vector2 screenPos = guiToScreen(getInheritedPos());
		screenPos += getBorderScreenOffset();
		float startY = myTransform.position.y;
		Vector2 padding = relToScreen(new Vector2(0f, -relPadding));
		
		Vector2 maxDims = getMaxDims();
		
		SimpleGUIElement first=null, last=null;
		
		foreach (SimpleGUIElement elem in listChildren) {
			if (!elem.useAutoLayout) {
				elem.updatePosition();
				continue;
			}
			
			Vector2 newElemPos = screenPos;
			if (layoutAlignCenter) {
				// Centering example: with a widest child of 200 and this child 120 wide, x shifts
				// by 100 − 60 = 40.
				newElemPos.x += (maxDims.x*0.5f) - (elem.r.getWidth()*0.5f);
			}
			elem.setPositionScreenAbsolute(newElemPos);
			
			elem.positionLabel();
			
			// The next child starts at this child's bottom edge, moved by the vertical padding.
			screenPos.y = elem.r.getLowerLeft().y;
			screenPos += padding;
			
			if (null == first) {
				first = elem;
			}
			last = elem;
		}
		
		// layoutSizeY is the world-space distance from the first child's top to the last child's
		// bottom, and it is the upper bound for the scroll target.
		startY = myTransform.position.y;
		if (null != first) {
			startY = first.getTransform().position.y;
		}
		
		float endY = startY;
		if (null != last) {
			endY = last.getTransform().position.y - last.getWorldSize().y;
		}
		
		layoutSizeY = startY - endY;
		
		// Scroll state returns to the top after every vertical layout, although the transform
		// itself is not moved back here.
		target = 0f;
		position = 0f;
		minY = startY;
		maxY = minY + layoutSizeY;
	}
	
	protected virtual void layoutHorizontal() {
		Vector2 screenPos = guiToScreen(getInheritedPos());
		screenPos += getBorderScreenOffset();
		
		Vector2 padding = relToScreen(new Vector2(relPadding, 0f));
		
		foreach (SimpleGUIElement elem in listChildren) {
			if (!elem.useAutoLayout) {
				elem.updatePosition();
				continue;
			}
			elem.setPositionScreenAbsolute(screenPos);
			
			screenPos.x += elem.r.getWidth();
			screenPos += padding;
		}
	}
	
	/// <summary>
	/// Places auto-layout children left to right and starts a new row after every gridSize
	/// children. Each new row drops by the tallest child placed so far plus the vertical padding,
	/// and returns x to the starting column.
	/// </summary>
	protected virtual void layoutGrid() {
		Vector2 screenPos = guiToScreen(getInheritedPos());
		screenPos += getBorderScreenOffset();
		
		float startX = screenPos.x;
		Vector2 width = relToScreen(new Vector2(relPadding, 0f)); // horizontal padding
		Vector2 height = relToScreen(new Vector2(0f, -relPadding)); // vertical padding
		float maxHeight = 0;
		
		int gridX = 0, gridY= 0;
		foreach (SimpleGUIElement elem in listChildren) {
			if (!elem.useAutoLayout) {
				elem.updatePosition();
				continue;
			}
			elem.setPositionScreenAbsolute(screenPos);
			
			screenPos.x += elem.r.getWidth();
			maxHeight = Mathf.Max(elem.r.getHeight(), maxHeight);
			screenPos += width;
			gridX ++;
			
			if (gridX == gridSize) {
				gridX = 0;
				screenPos.y -= maxHeight;
				screenPos += height;
				screenPos.x = startX;
				gridY++;
			}
		}
	}
	
	/// <summary>
	/// The hit test uses only the container's own screen rect.
	/// </summary>
	public override bool isInBounds(Vector2 pos, int fingerId) {
		if (r.Contains(pos)) {
			return true;
		}
		return false;
	}
	
	public override bool isContainer() {
		return true;
	}
	
	/// <summary>
	/// Destroys the children's game objects, whereas clearChildren moves them under tNewParent and
	/// keeps them.
	/// </summary>
	public void destroyContents() {
		foreach (SimpleGUIElement child in listChildren) {
			UnityEngine.Object.Destroy(child.gameObject);
		}
		
		listChildren.Clear();
		setSelection(-1);
	}
	
	public void clearChildren(bool hideChildren, Transform tNewParent) {
		selection = null;
		
		foreach (SimpleGUIElement child in listChildren) {
			child.clearParent(tNewParent);
			if (hideChildren) {
				child.hide(true);
			}
		}
		
		listChildren.Clear();
		setSelection(-1);
	}
	
	/// <summary>
	/// index counts only auto-layout children in list order. A negative or out-of-range index
	/// leaves selection null and the highlight hidden.
	/// </summary>
	public virtual void setSelection(int index) {
		if (quadHilight != null) {
			if (index < 0) {
				quadHilight.hide(true);
			}
			else {
				quadHilight.show(true);
			}
		}
		
		int count = 0;
		foreach (SimpleGUIElement elem in listChildren) {
			if (!elem.useAutoLayout) {
				continue;
			}
			if (count==index) {
				selection = elem;
				elem.calcScreenRect();
				if (quadHilight != null) {
					// The highlight takes the widest child's width and the selected child's
					// height, starts at the container's left edge plus border, and aligns with the
					// child's top.
					Vector2 elemPos = guiToScreen(getInheritedPos());
					elemPos += getBorderScreenOffset();
					quadHilight.setSize(screenSizeToWorldSize(new Vector2(getMaxDims().x, elem.r.getSize().y)));
					quadHilight.setPositionScreenAbsolute(new Vector2(elemPos.x, elem.r.getUpperLeft().y));
				}
				if (containerListener != null) {
				}
				return;
			}
			count ++;
		}
		selection = null;
		if (containerListener != null) {
		}
		if (quadHilight != null) {
			quadHilight.hide(true);
		}
	}
	
	public SimpleGUIElement getSelection() {
		return selection;
	}
	
	public void setContainerListener(ContainerListener listener) {
		containerListener = listener;
	}

	protected Vector2 posActivated;
	/// <summary>
	/// Always returns true. Starting the coroutine by its string name lets processDeactivated and
	/// processReleased stop it with StopCoroutine of the same string.
	/// </summary>
	public override bool processActivated(Vector2 pos, int fingerId) {
		posActivated = pos;
		if (scrollable) {
			grabbed = true;
			targetScrollPos = myTransform.localPosition;
			StartCoroutine("scrollContainer");
		}
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
		// scrollY holds the drag as a fraction of screen height, and scrollContainer consumes and
		// zeroes it on every frame.
		targetScrollPos.y += posDelta.y * 0.03f;
		scrollY = posDelta.y / Screen.height;
		return true;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId) {
		if (scrollable) {
			grabbed = false;
			StopCoroutine("scrollContainer");
		}
		print ("container deactivated");
		return true;
	}
	
	protected Vector2 posReleased;
	public override bool processReleased(Vector2 pos, int fingerId) {
		posReleased = pos;
	
		// check for selection
		if (enableSelection) {
			// A release within 5% of screen height of the press counts as a tap, for example 54
			// pixels on a 1080-pixel-high screen. A longer drag is treated as a scroll.
			if (Vector2.Distance (posActivated, posReleased) <= Screen.height*0.05f) {
				processSelect(pos);
			}
			else if (resetSelectionOnScroll) {
				setSelection(-1);
			}
		}
		
		if (scrollable) {
			grabbed = false;
			StopCoroutine("scrollContainer");
		}
		print ("container released");
		return true;
	}

	/// <summary>
	/// The index passed to setSelection counts only auto-layout children, matching setSelection's
	/// own counting.
	/// </summary>
	protected virtual void processSelect(Vector2 pos) {
		print("processSelect: "+ gameObject.name);
		int count = 0;
		foreach (SimpleGUIElement elem in listChildren) {
			if (!elem.useAutoLayout) { // ignore if not part of layout
				continue;
			}
			elem.calcScreenRect();
			if (elem.r.Contains(pos)) {
				setSelection(count);
				return;
			}
			count++;
		}
		setSelection(-1);
	}
	
	// Scrolling
	protected float layoutSizeY;
	protected Vector3 targetScrollPos;
	public float minY;
	public float maxY;
	protected float translation;
	protected float position; // current position
	protected float target; // target position
	protected float falloff;
	protected float timer;
	protected float input;
	protected bool scrollDone;
	protected bool grabbed;
	protected float scrollY;
	/// <summary>
	/// On each frame, consumes scrollY, moves target by a clamped amount and keeps it within
	/// 0..layoutSizeY. It then translates the transform along translationVector by deltaTime ×
	/// distance × followSpeed, so the motion slows as it nears the target.
	/// </summary>
	protected IEnumerator scrollContainer() {
		scrollDone = false;
		scrollY = 0f;
		timer = 0f;
		while (!scrollDone) {
			timer += SimpleGUI.instance.timeDeltaReal;
			input = scrollY;
			scrollY = 0f;
			if (scrollWheelAcceleration) {
				if (input != 0f) {
					// Worked example: input 0.01 with 0.016 s since the last input and speed 0.4
					// gives 0.01/4.8 × 0.4 ≈ 0.00083, well within ±maxAcceleration.
					target += Mathf.Clamp(input/(timer*300f) * speed, maxAcceleration*-1f, maxAcceleration);
					timer = 0f;
				}
			}
			else {
				target += Mathf.Clamp(input*speed, maxAcceleration*-1f, maxAcceleration);
			}
			if (target > layoutSizeY) {
				target = layoutSizeY;
			}
			else if (target < 0f) {
				target = 0f;
			}
			falloff = Mathf.Abs(position - target);
			translation = SimpleGUI.instance.timeDeltaReal * falloff * followSpeed;
			if (position + 0.001f < target) {
				myTransform.Translate(translationVector * translation);
				position += translation;
			}
			else if (position - 0.001f > target) {
				myTransform.Translate(translationVector * translation * -1f);
				position -= translation;
			}
			else if (!grabbed) {
				scrollDone = true;
			}
			else if (!isEnabled) {
				scrollDone = true;
			}
			yield return null; // Waits one frame.
		}
	}

}
