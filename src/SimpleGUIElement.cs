/*
 * Shared behaviour for on-screen interface elements: placement from a relative screen position,
 * label attachment, parent/child nesting, virtual input hooks and coroutine-driven animation of
 * position, rotation and scale. init runs once per element. It applies aspect-specific position
 * overrides, caches the transform and the camera from SimpleGUI.instance, registers with a parent
 * container and sets up the label; it must run before anything that uses myTransform or myCam.
 * show, hide and layout recurse through listChildren, so one call on a container drives its whole
 * subtree. Relative positions add up along the elemParent chain, then become screen pixels and
 * finally world points at depth ELEM_BASE_Z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Root base class of all GUI Elements.
// The elements that make up the UI should never be created programmatically, but should instead be drag/dropped into the Unity editor and instantiated in the scene.
//
[AddComponentMenu("SimpleGUI/SimpleGUIElement")]
public class SimpleGUIElement : MonoBehaviour
{
    /// <summary>
    /// Logical parent, set by the parent's addChildElement and cleared by clearParent.
    /// getInheritedPos and the container-selection queries follow this link, not the Unity
    /// transform parent.
    /// </summary>
    protected SimpleGUIElement elemParent;
    public bool isEnabled = true;
    public bool useAutoLayout = true;
    /// <summary>
    /// Rectangle tested by isInBounds; its getCenter is also the start point of
    /// AnimatePositionScreen. Nothing in this class writes it after construction, so calcScreenRect
    /// overrides are what keep it current.
    /// </summary>
    public RectLL r = new RectLL(0f, 0f, 0f, 0f);

    protected Vector3 defaultScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// addChildElement keeps duplicates out; show, hide and layout walk this list recursively.
    /// </summary>
    protected List<SimpleGUIElement> listChildren = new List<SimpleGUIElement>();  // list of child elements contained IN this element
    /// <summary>
    /// Static and shared by every element: it is the depth passed to every screen-to-world
    /// conversion here, so all elements are placed on the same plane in front of the camera.
    /// </summary>
    public static float ELEM_BASE_Z = 10f;
    /// <summary>
    /// World-space offset added after the screen-to-world conversion in calcPosScreenRelative and
    /// setPositionScreenAbsolute; zero leaves the position unchanged.
    /// </summary>
    protected Vector3 vScreenOffset = Vector3.zero;

    /// <summary>
    /// Only UPPER_LEFT produces an offset in the base getWorldOffsetCenter; CENTER and CENTER_LEFT
    /// both give zero unless a derived class overrides it.
    /// </summary>
    public enum AnchorPoint : int
    {
        UPPER_LEFT = 0,
        CENTER = 1,
        CENTER_LEFT = 2,
        BOTTOM_LEFT = 3
    }

    /// <summary>
    /// configureLabel and positionLabel only handle CENTER, RIGHT, LEFT and LEFT_ALIGNED.
    /// positionLabel returns early on CUSTOM, and the UPPER_* and LOWER_* values leave the label
    /// wherever it already is.
    /// </summary>
    public enum LabelPos : int
    {
        CENTER = 0,
        RIGHT = 1,
        LEFT = 2,
        UPPER_CENTER = 3,
        UPPER_RIGHT = 4,
        UPPER_LEFT = 5,
        LOWER_CENTER = 6,
        LOWER_RIGHT = 7,
        LOWER_LEFT = 8,
        LEFT_ALIGNED = 9,
        CUSTOM = 10
    }

    public AnchorPoint anchorPoint;

    /// <summary>
    /// Fraction of the screen measured from the top-left corner, because guiToScreen flips y. It is
    /// added to the parent's inherited position, so for a nested element it is an offset, not an
    /// absolute place.
    /// </summary>
    public Vector2 relPos = Vector2.zero;
    public bool customPos43 = false;        // use alternate values for 4:3 aspect
    /// <summary>
    /// init copies this into relPos only when SimpleGUI.aspect is 4:3, and only on the first init
    /// call.
    /// </summary>
    public Vector2 relPos43;

    public bool customPos169 = false;        // use alternate values for 16:9 aspect
    public Vector2 relPos169;

    public bool hiddenIfController = false;
    public int guiLayer = 0;
    /// <summary>
    /// Compare sorts on this value, so it decides order wherever elements are sorted with that
    /// method.
    /// </summary>
    public int containerOrder = 0;      // Set automatically by containers, to the same value as the index in the list.

    /// <summary>
    /// configureLabel parents the label under this element and adds it to listChildren, so show,
    /// hide and layout reach it through the child loop as well as through their explicit label
    /// calls.
    /// </summary>
    public SimpleText textLabel;

    /// <summary>
    /// show runs effectShow after layout. When hide is not immediate, effectHide runs in place of
    /// hiding the children and calling onHide.
    /// </summary>
    public GUIEffect effectShow;
    public GUIEffect effectHide;
    public GUIEffect effectActivated;
    public GUIEffect effectDeactivated;
    public GUIEffect effectReleased;
    public GUIEffect effectMouseEnter;
    public GUIEffect effectMouseLeave;

    public string elemData1;
    public string elemData2;
    public int elemInt = 0;
    public float elemFloat = 0f;

    public SimpleGUIElement navRight;
    public SimpleGUIElement navLeft;
    public SimpleGUIElement navUp;
    public SimpleGUIElement navDown;

    /// <summary>
    /// Read and written only through getDataObject and setDataObject; this class never interprets
    /// it.
    /// </summary>
    protected object dataObject;      // used by containers

    protected Vector2 screenLL;     // lower-left corner of element, in screen space
    protected Vector2 screenUR;     // upper right corner of element, in screen space
    /// <summary>
    /// screenX and screenY hold the last pixel position computed by calcPosScreenRelative.
    /// </summary>
    protected float screenX;
    protected float screenY;

    protected Transform myTransform;
    protected Camera myCam;
    /// <summary>
    /// Makes init idempotent, so the aspect override, container registration and label setup happen
    /// only once.
    /// </summary>
    protected bool initialized = false;
    /// <summary>
    /// Captured in init; stopAnimation restores it when asked to reset rotation.
    /// </summary>
    protected Quaternion initialRotation;

    // if a custom per-element setup function is needed, call this.
    // base function does NOT need to be called with this override.
    public virtual void init()
    {
        // A second call returns here, so a relPos changed after the first init is not overwritten
        // again by relPos43 or relPos169.
        if (initialized)
            return;

        // Process local over-rides
        if (customPos43 && SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3)
        {
            relPos = relPos43;
        }
        if (customPos169 && SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect16x9)
        {
            relPos = relPos169;
        }

        // myTransform must be cached before configureLabel, which parents the label to it, and
        // before any position method runs.
        myTransform = transform;
        initialRotation = myTransform.rotation;
        // Every screen/world conversion in this class uses myCam, so those methods need init to
        // have run first.
        myCam = SimpleGUI.instance.getCamera();

        // notify the parent container that we exist
        if (myTransform.parent != null)
        {
            // Registration happens only when the parent GameObject has a SimpleGUIContainer. Under
            // any other parent, elemParent stays null and inherited positions start at this
            // element.
            SimpleGUIContainer container = (SimpleGUIContainer)myTransform.parent.gameObject.GetComponent(typeof(SimpleGUIContainer));
            if (container != null)
            {
                container.addChildElement(this);
            }
        }

        // The label is set up last, after myTransform exists, because it is reparented to that
        // transform.
        configureLabel();
        initialized = true;
    }


    // this function computes an element's size relative to screen coords, based on
    // how the element's size was defined relative to the screen size at edit time [1024x768, 1:1 element scaling].
    // Of course now the game could have a completely different res.
    // By calculating this here, we can determine how to properly size the element, for example with the use of GuiTexture.

    // vRelSize [0..1][0..1]
    public static Vector2 calcRelSize(Vector2 vRelSize)
    {
        // Turns screen fractions into world units for a view 2*ORTHO_SIZE tall, with the width
        // scaled by the aspect ratio. For example, on a 4:3 screen (0.25, 0) gives x =
        // 0.25*2*ORTHO_SIZE*1.333; y is 0, so it copies x and the result is square. If both inputs
        // are zero, the result stays zero.
        float _aspect = (float)Screen.width / (float)Screen.height;

        Vector2 _sz = new Vector2(vRelSize.x, vRelSize.y);
        _sz.x *= (SimpleGUI.ORTHO_SIZE * 2f) * _aspect;
        _sz.y *= (SimpleGUI.ORTHO_SIZE * 2f);

        if (_sz.x == 0)
        {
            _sz.x = _sz.y;
        }
        if (_sz.y == 0)
        {
            _sz.y = _sz.x;
        }

        return _sz; 
    }


    /// <summary>
    /// First-time label placement. It forces the label to centre anchoring, this element's
    /// guiLayer, zero relPos and no auto layout, so the label sits at this element's centre and is
    /// then shifted along x only.
    /// </summary>
    protected void configureLabel()
    {
        if (textLabel == null)
        {
            return;
        }

        // force some values
        textLabel.anchorPoint = AnchorPoint.CENTER;
        textLabel.guiLayer = guiLayer;
        textLabel.relPos = Vector2.zero;
        textLabel.useAutoLayout = false;
        textLabel.transform.parent = myTransform;
        addChildElement(textLabel);

        // The label's own init runs after reparenting, so it sees this element as its transform
        // parent. If this element is a container, the Contains check in addChildElement keeps that
        // second registration from duplicating the entry.
        textLabel.init();

        float _PADDING = 0.3f;
        if (textLabel.labelPos == LabelPos.CENTER)
        {
            textLabel.transform.localPosition = Vector3.zero;
        }
        else if (textLabel.labelPos == LabelPos.RIGHT)
        {
            // With a world width of 2, RIGHT puts the label at x = 0.3 + 1 = 1.3, just past the
            // right edge.
            textLabel.transform.localPosition = new Vector3(_PADDING + getWorldSize().x * 0.5f, 0f, 0f);
        }
        else if (textLabel.labelPos == LabelPos.LEFT)
        {
            textLabel.transform.localPosition = new Vector3(-(_PADDING + getWorldSize().x * 0.5f), 0f, 0f);
        }
        else if (textLabel.labelPos == LabelPos.LEFT_ALIGNED)
        {
            // The double negation gives 0.3 - width/2: with a width of 2 the label sits at x =
            // -0.7, 0.3 inside the left edge.
            textLabel.transform.localPosition = new Vector3(-(-_PADDING + getWorldSize().x * 0.5f), 0f, 0f);
        }
    }


    /// <summary>
    /// Later repositioning that also sets the text anchor. Unlike configureLabel, RIGHT adds no
    /// padding and anchors text on its left, so the text starts at the right edge. LEFT and
    /// LEFT_ALIGNED measure from getWorldOffsetCenter instead of half the width, so with a CENTER
    /// anchor that offset is zero and LEFT lands at x = -0.3.
    /// </summary>
    public void positionLabel()
    {
        if (textLabel == null)
        {
            return;
        }

        if (textLabel.labelPos == LabelPos.CUSTOM)
        {
            // to facilite custom labels, nothing is done
            return;
        }

        float _PADDING = 0.3f;
        if (textLabel.labelPos == LabelPos.CENTER)
        {
            textLabel.setTextAnchor(TextAnchor.MiddleCenter);
            textLabel.transform.localPosition = Vector3.zero;
        }
        else if (textLabel.labelPos == LabelPos.RIGHT)
        {
            textLabel.setTextAnchor(TextAnchor.MiddleLeft);
            textLabel.transform.localPosition = new Vector3(getWorldSize().x * 0.5f, 0f, 0f);
        }
        else if (textLabel.labelPos == LabelPos.LEFT)
        {
            textLabel.setTextAnchor(TextAnchor.MiddleRight);
            textLabel.transform.localPosition = new Vector3(-(_PADDING + getWorldOffsetCenter().x), 0f, 0f);
        }
        else if (textLabel.labelPos == LabelPos.LEFT_ALIGNED)
        {
            textLabel.setTextAnchor(TextAnchor.MiddleLeft);
            textLabel.transform.localPosition = new Vector3(-(-_PADDING + getWorldOffsetCenter().x), 0f, 0f);
        }
    }


    /// <summary>
    /// Repositioning follows every text change, so the anchor and offset are re-applied after the
    /// label's content is replaced.
    /// </summary>
    public void setLabelText(string s)
    {
        if (textLabel == null)
        {
            return;
        }

        textLabel.setText(s);
        positionLabel();
    }

    // Sets the GUI layer recursively on the parent container and all children.
    // This function should only be called when the GUI is being initialized (level load).
    //
    public void setGuiLayer(int n)
    {
        // The Unity layer becomes guiBaseLayer + n; the guiLayer field is not read here.
        GameUtil.setLayerRecursively(gameObject, SimpleGUI.instance.guiBaseLayer + n);
    }

    /// <summary>
    /// The comparer method to use when sorting.
    /// Use the containerOrder between 2 objects
    /// </summary>
    /// <param name="x">First object</param>
    /// <param name="y">Second object</param>
    /// <returns>-1 if smaller, 0 if equal and 1 if bigger. But actually returns the difference</returns>
    public static int Compare(SimpleGUIElement x, SimpleGUIElement y)
    {
        // Ascending order by containerOrder, in the form List.Sort accepts as a Comparison. For
        // orders 3 and 1 it returns 2, so x sorts after y; the sign is what matters, not the size.
        return x.containerOrder - y.containerOrder;
    }

    public object getDataObject()
    {
        return dataObject;
    }

    public void setDataObject(object data)
    {
        dataObject = data;
    }

    public virtual bool hasText()
    {
        // True whenever a label is assigned, whether or not it holds any text.
        if (textLabel != null) { return true; }
        return false;
    }

    public virtual SimpleText getTextElement()
    {
        return textLabel;
    }

    // convenience function for when an element is shown
    public virtual void onShow()
    {
        // no op
    }

    // convenience function for when an element is hidden
    public virtual void onHide()
    {
        // no op
    }

    /// <summary>
    /// Base element does nothing with controller input; derived elements override this.
    /// </summary>
    public virtual void processController()
    {
        // no op
    }

    // Some devices may have a small number of additional, non-finger buttons or keys such as Home, Menu, or Escape 
    public virtual bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn)
    {
        // The base element handles no special buttons and always returns false.
        return false;
    }

    public virtual void processMouseAndKey()
    {
        // no op
    }

    public Transform getTransform()
    {
        return myTransform;
    }

    // when an object is shown, visually make it so.  again, not a real pause but a
    // pause from some polling type of action.
    public virtual void show(bool immediate)
    {
        // isEnabled is set first, so an animation coroutine that finishes after this call ends
        // with layout instead of hiding the element again.
        isEnabled = true;

        // call on children first, so that any layout functions don't get skipped.  the labels, for instance.
        foreach (SimpleGUIElement elem in listChildren)
        {
            elem.show(immediate);
        }

        if (textLabel != null)
        {
            textLabel.show(immediate);
        }

        // Order: children and label are shown, then onShow, then layout and the screen rect, and
        // only then the show effect, so the effect starts from the laid-out state. layout already
        // ends with calcScreenRect, so the next call repeats it.
        onShow();
        layout();
        calcScreenRect();

        if (effectShow != null)
        {
            effectShow.execute(this);
        }
    }

    // when an object is hidden, visually make it so.  again, not a real pause but a
    // pause from some polling type of action.
    public virtual void hide(bool immediate)
    {
        // Clearing isEnabled first means that any position animation still running ends by calling
        // hide(true) instead of laying the element back out.
        isEnabled = false;

        if (effectHide != null && !immediate)
        {
            effectHide.execute(this);
        }
        else
        {
            // Reached when hiding is immediate or there is no hide effect; in the effect branch,
            // children, label and onHide are not touched here.
            foreach (SimpleGUIElement elem in listChildren)
            {
                elem.hide(immediate);
            }

            if (textLabel != null)
            {
                textLabel.hide(immediate);
            }

            onHide();
        }
    }

    // This function should only be called once level initialization has completed, presumably at the beginning of OnModalResult.
    // General responsibilities include positioning the object according to the screen size.
    // For elements that have specially computed sizes (SimpleGUIBorder), that work is done there.
    public virtual void layout()
    {
        // Children first, then this element's screen rect. The base version does not move this
        // element's transform; updatePosition does that.
        foreach (SimpleGUIElement elem in listChildren)
        {
            elem.layout();
        }
        calcScreenRect();
    }

    /// <summary>
    /// The base element ignores every pointer event and returns false; pos and fingerId are passed
    /// only so that overrides can use them.
    /// </summary>
    public virtual bool processActivated(Vector2 pos, int fingerId)
    {
        return false;
    }

    public virtual bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        return false;
    }
    
    public virtual bool processDeactivated(Vector2 pos, int fingerId)
    {
        return false;
    }

    public virtual bool processReleased(Vector2 pos, int fingerId)
    {
        return false;
    }

    public virtual bool processSingleTap(Vector2 pos, int fingerId)
    {
        return false;
    }

    public virtual bool processDoubleTap(Vector2 pos, int fingerId)
    {
        return false;
    }

    // Elements within containers must ask the parent whether they are currently 'selected'
    public SimpleGUIElement getParentContainerSelection()
    {
        // Returns null when there is no logical parent or the parent is not a container.
        if (elemParent != null && elemParent is SimpleGUIContainer)
        {
            return ((SimpleGUIContainer)elemParent).getSelection();
        }
        return null;
    }

    // Check the parent to determine if the current element is the selected element.
    // Applies to elements within containers
    public bool isContainerSelection()
    {
        // An element counts as selected if it is either the container's selection or its current
        // navigation element.
        if (elemParent != null && elemParent is SimpleGUIContainer)
        {
            if (this == ((SimpleGUIContainer)elemParent).getSelection())
            {
                return true;
            }            
            else if (this == ((SimpleGUIContainer)elemParent).getCurrentNavElement())
            {
                return true;
            }
        }
        return false;
    }
    
    public virtual bool processSwipe(Vector2 posStart, Vector2 posEnd)
    {
        return false;
    }
    
    public virtual bool isInBounds(Vector2 pos, int fingerId)
    {
        // fingerId is ignored here. pos must be in the same coordinate space as r, which depends
        // on how calcScreenRect overrides fill it.
        if (r.Contains(pos))
        {
            return true;
        }
    
        return false;
    }

    // I have children, add them to my list
    public void addChildElement(SimpleGUIElement elem)
    {
        // Adding the same element twice does nothing. Otherwise both the logical parent and the
        // Unity transform parent are set, so world placement follows this element.
        if (!listChildren.Contains(elem))
        {
            listChildren.Add(elem);
            elem.elemParent = this;
            elem.gameObject.transform.parent = gameObject.transform;
        }
    }

    public SimpleGUIElement getParent()
    {
        return elemParent;
    }


    // removes the parent, and optionally makes the argument the new Unity parent object.
    // Parent/child swapping between two SimpleGUIElements is not permitted.
    public void clearParent()
    {
        clearParent(null);
    }
    /// <summary>
    /// Only the element's own link is cleared. The old parent's listChildren is left as it is, so
    /// that parent still reaches this element in show, hide and layout.
    /// </summary>
    public void clearParent(Transform tNewParent)
    {
        elemParent = null;
        transform.parent = tNewParent;
    }

    public void updatePosition()
    {
        // Sums relPos up the parent chain, converts to pixels, then to world. For example, relPos
        // (0.1, 0.2) under an inherited (0.3, 0.1) gives (0.4, 0.3), which on 1024x768 is pixel
        // (409.6, 537.6) because y is flipped.
        myTransform.position = calcPosScreenRelative(getInheritedPos());

        calcScreenRect();

        if (textLabel != null)
        {
            positionLabel();
        }
    }

    // Called after the level has been loaded, such as from a menu or options screen.
    public void setPositionGuiRelative(Vector2 posRel)
    {
        relPos = posRel;
        updatePosition();
    }

    public void setPositionScreenAbsolute(Vector2 screenPos)
    {
        // screenPos is in Unity screen pixels with a bottom-left origin. relPos is not changed, so
        // a later updatePosition puts the element back at its relative position.
        myTransform.position = myCam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, ELEM_BASE_Z)) + vScreenOffset + getWorldOffsetCenter();
        calcScreenRect();
        positionLabel();
    }

    public Vector2 getCurrentScreenPos()
    {
        // Pixel position of the element's pivot; the depth component is dropped when the result
        // becomes a Vector2.
        Vector3 v = (Vector3)myCam.WorldToScreenPoint(myTransform.position);
        return v;
    }

    public Vector2 getWorldScreenPos(Vector3 pos)
    {
        Vector3 v = (Vector3)myCam.WorldToScreenPoint(pos);
        return v;
    }

    // This function is called when an element's position is set, either during level initialization,
    // or when the element is animated.
    // Any special derived classes should override this function to compute their dynamic
    // bounds in 2-d screenspace.  Use myTransform.position to find the world position of each element.
    // This derived function should call the base function after computing the element's size, so that
    // the position can be made whole and valid.
    //
    public virtual void calcScreenRect()
    {
        // no op
    }

    public virtual Vector2 getWorldSize()
    {
        return Vector2.zero;
    }
    
    public virtual Bounds getWorldBounds()
    {
        return new Bounds();
    }

    // return the screen position coordinates given a gui-relative position
    public Vector2 guiToScreen(Vector2 relPosGui)
    {
        // Flips y, because GUI-relative positions count down from the top. On 1024x768, (0.25,
        // 0.25) gives (256, 576).
        return new Vector2(relPosGui.x * Screen.width, (1f - relPosGui.y) * Screen.height);
    }    

    // relPos[0..1][0..1] to screen pos
    public Vector2 relToScreen(Vector2 relPos)
    {
        // No flip: relative and pixel coordinates both count up from the bottom.
        return new Vector2(relPos.x * Screen.width, relPos.y * Screen.height);
    }

    // screen pos to relative pixel position
    public Vector2 screenToRel(Vector2 screenPos)
    {
        return new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.height);
    }

    // change relative gui pos { [0.0 .. 1.0], [0.0 .. 1.0] } to relative upper-left-hand-screen-towards-lower-right pos { [0.0 .. 1.0], [1.0 .. 0.0] }
    public Vector2 relToGui(Vector2 relPos)
    {
        return new Vector2(relPos.x, 1f - relPos.y);
    }

    public Vector2 screenToGui(Vector2 screenPos)
    {
        // Inverse of guiToScreen: on 1024x768, pixel (256, 576) becomes relative (0.25, 0.5), then
        // GUI (0.25, 0.25).
        return relToGui(screenToRel(screenPos));
    }

    public Vector3 calcPosScreenRelative(Vector2 relPos)
    {
        Vector2 _vUnitPos = guiToScreen(relPos);
        // Kept as a side effect, so screenX and screenY always hold the last pixel position
        // computed here.
        screenX = _vUnitPos.x;
        screenY = _vUnitPos.y;

        Vector3 _vPos = new Vector3(screenX, screenY,ELEM_BASE_Z);
        Vector3 _vRet = myCam.ScreenToWorldPoint(_vPos);

        // local over-ride for any weird artistic "nudge"
        _vRet += vScreenOffset;

        // The anchor offset is added last, so for UPPER_LEFT the given point becomes the element's
        // top-left corner, not its centre.
        _vRet += getWorldOffsetCenter();

        return _vRet;
    }

    /// <summary>
    /// For UPPER_LEFT, half the world size with y negated: a size of (2, 1) gives (1, -0.5, 0),
    /// which moves the centre right and down. All other anchors give zero in the base class, and so
    /// does UPPER_LEFT when getWorldSize is not overridden.
    /// </summary>
    public virtual Vector3 getWorldOffsetCenter()
    {
        if (anchorPoint == AnchorPoint.UPPER_LEFT)
        {
            Vector3 _ws = (Vector3)getWorldSize();
            _ws.z = 0f;
            _ws *= 0.5f;
            _ws.y *= -1f;

            return _ws;
        }
        else if (anchorPoint == AnchorPoint.CENTER)
        {
            return Vector3.zero;
        }

        return Vector3.zero;
    }

    // converts the input to the local unit size, *assuming a scale of 1 for the whole screen*, i.e. if y=0.5, you'll get back 1 world unit.
    public Vector2 screenSizeToWorldSize(Vector2 screenSize)
    {
        // Measures the world distance between screen origin and the given pixel size at the
        // element plane, so the result depends on the camera's projection and on ELEM_BASE_Z.
        Vector3 _v0 = new Vector3(0f, 0f, ELEM_BASE_Z);
        Vector3 _v0p = myCam.ScreenToWorldPoint(_v0);

        Vector3 _vSS = new Vector3(screenSize.x, screenSize.y, ELEM_BASE_Z);
        Vector3 _vSSp = myCam.ScreenToWorldPoint(_vSS);

        return new Vector2(_vSSp.x - _v0p.x, _vSSp.y - _v0p.y);
    }


    
    // An object has a relative position inside the gui hierarchy but its position is also modified by its
    // ancestors.  This function provides that final position.
    // This function must be called by a derived class, after animations, etc.
    public Vector2 getInheritedPos()
    {
        // Recursion follows elemParent until it is null, so the chain must contain no cycle or
        // this call never returns.
        Vector2 retval = relPos;
        if (elemParent != null)
        {
            retval += elemParent.getInheritedPos();
        }
        return retval;
    }

    // same as above, but leave the local rel pos out of the equation.  essentially,
    // the hypothetical parent of this element's screenspace position.
    public Vector2 getInheritedBasePos()
    {
        // Equals the parent's full inherited position, or zero for an element with no logical
        // parent.
        Vector2 retval = Vector2.zero;
        if (elemParent != null)
        {
            retval += elemParent.getInheritedPos();
        }
        return retval;
    }

    public virtual void animateToPositionGuiRelative(Vector2 pos, float delayTime, float animTime)
    {
        // The single target, delay and duration are wrapped in a SimpleGUIElementAnimator and run
        // by the same coroutine as the overload below.
        SimpleGUIElementAnimator anim = new SimpleGUIElementAnimator(delayTime, pos, animTime);
        StartCoroutine(AnimatePositionGuiRelative(anim));
    }

    public virtual void animateToPositionGuiRelative(SimpleGUIElementAnimator anim)
    {
        StartCoroutine(AnimatePositionGuiRelative(anim));
    }

    public void animateToPositionScreenAbsolute(Vector2 screenPos, float delayTime, float animTime)
    {
        StartCoroutine(AnimatePositionScreen(screenPos, delayTime, animTime));
    }

    public void animateRotation(Vector3 axis, float speed, float delayTime, float animTime, bool resetWhenDone)
    {
        StartCoroutine(AnimateRotate(axis, speed, delayTime, animTime, resetWhenDone));
    }


    public void animateMyTransform(float delayTime, TransformAnimator tAnim)
    {
        StartCoroutine(AnimateTransform(delayTime, tAnim));
    }

    public void animateScale(TransformAnimator.TransformOp op, Vector3 scale1, Vector3 scale2, float delayTime, float animTime)
    {
        StartCoroutine(AnimateTransformScale(op, scale1, scale2, delayTime, animTime));
    }

    public void animateLocalPos(TransformAnimator.TransformOp op, Vector3 pos1, Vector3 pos2, float delayTime, float animTime)
    {
        StartCoroutine(AnimateTransformPosition(op, pos1, pos2, delayTime, animTime));
    }

    /// <summary>
    /// Stops every coroutine on this component, including ones started by derived classes. With the
    /// reset, scale becomes Vector3.one and rotation returns to the value captured in init;
    /// position stays wherever the animation stopped.
    /// </summary>
    public void stopAnimation()
    {
        stopAnimation(true);
    }

    public void stopAnimation(bool resetScaleAndRotation)
    {
        StopAllCoroutines();

        if (resetScaleAndRotation)
        {
            myTransform.localScale = Vector3.one;
            myTransform.rotation = initialRotation;
        }
    }

    /// <summary>
    /// The delay loop checks before it waits, so a delay of zero or less starts moving in the same
    /// frame. After that, t = elapsed/animTime is squared to ease in: at half the time t is 0.25.
    /// The start point is r.getCenter() read again each frame, not a stored value.
    /// </summary>
    public IEnumerator AnimatePositionScreen(Vector2 targetScreenPos, float delayTime, float animTime)
    {
        // process the start delay
        bool done = false;
        float currentTime = delayTime;
        while (!done)
        {
            if (currentTime <= 0f)
            {
                done = true;
            }
            else
            {
                yield return null;
            }
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        done = false;
        currentTime = 0f;

        float t = 0f;
        while (!done)
        {
            // apply acceleration
            t = currentTime / animTime;
            if (t >= 1.0f)
            {
                t = 1.0f;
                done = true;
            }
            else
            {
                t *= t; // acceleration (gently wommier)
            }

            setPositionScreenAbsolute(Vector2.Lerp(r.getCenter(), targetScreenPos, t));

            currentTime += SimpleGUI.instance.timeDeltaReal;
            yield return null;
        }

        // An element hidden while the animation ran is hidden immediately; otherwise layout is
        // called so children and the screen rect follow the final position.
        if (!isEnabled)
        {
            hide(true);
        }
        else
        {
            layout();
        }
    }


    // simple position animator
    public IEnumerator AnimatePositionGuiRelative(SimpleGUIElementAnimator anim)
    {
        // process the start delay
        bool done = false;
        // Moves through anim.positions in order, using the matching entry of anim.animTimes for
        // each segment, so animTimes needs at least as many entries. relPos is set to each target
        // when its segment begins, so anything reading relPos sees the destination at once.
        float currentTime = anim.startDelay;
        while (!done)
        {
            if (currentTime <= 0f)
            {
                done = true;
            }
            else
            {
                yield return null;
            }
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        done = false;

        float t = 0f;
        currentTime = 0f;

        int index = 0;
        relPos = anim.positions[index];
        // The target includes ancestors' positions, like updatePosition.
        Vector3 targetWorldPos = calcPosScreenRelative(getInheritedPos());

        while (!done)
        {
            // apply acceleration
            t = currentTime / anim.animTimes[index];
            if (t >= 1.0f)
            {
                t = 1.0f;
            }
            else
            {
                t *= t; // acceleration (gently wommier)
            }

            // The lerp starts from the current position every frame, so each step covers a
            // fraction t of the remaining distance. The element reaches the target exactly when t
            // is clamped to 1.
            myTransform.position = Vector3.Lerp(myTransform.position, targetWorldPos, t);

            currentTime += SimpleGUI.instance.timeDeltaReal;
            // An exact comparison works here because the clamp above assigns exactly 1.0.
            if (t == 1.0f)
            {
                index++;
                if (index < anim.positions.Length)
                {
                    t = 0f;
                    currentTime = 0f;
                    relPos = anim.positions[index];
                    targetWorldPos = calcPosScreenRelative(getInheritedPos());
                }
                else
                {
                    done = true;
                }
            }
            yield return null;
        }

        // Inactive objects shouldn't have their layout called.
        // To prevent this function from putting them back on the screen,
        // the object is hidden immediately.
        if (!isEnabled)
        {
            hide(true);
        }
        else
        {
            layout();
        }
    }

    /// <summary>
    /// With animTime above zero, the element turns speed degrees per second until the elapsed time
    /// exceeds animTime; speed 90 for 2 seconds gives about 180 degrees. With resetWhenDone it then
    /// slerps localRotation back to identity, not to initialRotation. With animTime of zero or less
    /// it spins until stopAnimation, and layout is never reached.
    /// </summary>
    public IEnumerator AnimateRotate(Vector3 axis, float speed, float delayTime, float animTime, bool resetWhenDone)
    {
        // process the start delay
        bool done = false;
        float currentTime = delayTime;
        while (!done)
        {
            if (currentTime <= 0f)
            {
                done = true;
            }
            else
            {
                yield return null;
            }
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        done = false;

        currentTime = 0f;

        while (!done)
        {
            if (animTime > 0f)
            {
                float t = 0f;
                while (!done)
                {
                    if (currentTime > animTime)
                    {
                        if (!resetWhenDone)
                        {
                            done = true;
                        }
                        else
                        {
                            // go back to 0
                            t += SimpleGUI.instance.timeDeltaReal;
                            // t grows by the frame time, so the return to identity finishes after
                            // about one second of accumulated time.
                            if (t >= 1f)
                            {
                                t = 1f;
                                done = true; // one pass is enough
                            }

                            myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.identity, t);
                        }
                        yield return null;
                    }
                    else
                    {
                        // Transform.Rotate takes degrees and defaults to local space, the same
                        // space as the endless branch.
                        myTransform.Rotate(axis, SimpleGUI.instance.timeDeltaReal * speed);
                        currentTime += SimpleGUI.instance.timeDeltaReal;
                        yield return null;
                    }
                }
            }

            else
            {
                // animate forever, ignore the countdown and reset
                myTransform.Rotate(axis, SimpleGUI.instance.timeDeltaReal * speed, Space.Self); 
                yield return null;
            }
        }

        layout();
    }

    /// <summary>
    /// Scale runs toward scale1 first. Set snaps to scale2 before the delay ends and then runs to
    /// scale1; PingPong goes to scale1, then scale2, then stops. PingPongRepeat alternates until
    /// stopped, and any other op stops at scale1. t grows linearly, but each lerp starts from the
    /// current scale.
    /// </summary>
    public IEnumerator AnimateTransformScale(TransformAnimator.TransformOp op, Vector3 scale1, Vector3 scale2, float delayTime, float animTime)
    {
        // process the start delay
        bool done = false;
        float currentTime = delayTime;
        while (!done)
        {
            if (currentTime <= 0f)
            {
                done = true;
            }
            else
            {
                yield return null;
            }
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        if (op == TransformAnimator.TransformOp.Set)
        {
            // set and go
            myTransform.localScale = scale2;            
        }

        done = false;

        float t = 0f;
        currentTime = 0f;


        Vector3 targetScale = scale1;
        int LerpCount = 0;
        while (!done)
        {
            t = currentTime / animTime;
            if (t >= 1.0f)
            {
                t = 1.0f;
            }

            myTransform.localScale = Vector3.Lerp(myTransform.localScale, targetScale, t);

            currentTime += SimpleGUI.instance.timeDeltaReal;
            if (t == 1.0f)
            {
                LerpCount++;
                currentTime = 0f;

                if (op == TransformAnimator.TransformOp.PingPong)
                {
                    if (LerpCount == 1)
                    {
                        targetScale = scale2;
                    }
                    else
                    {
                        done = true;
                    }
                }
                else if (op == TransformAnimator.TransformOp.PingPongRepeat)
                {
                    // LerpCount is 1 after reaching scale1, so odd counts head for scale2 and even
                    // counts back to scale1.
                    if (LerpCount % 2 == 0)
                    {
                        targetScale = scale1;
                    }
                    else
                    {
                        targetScale = scale2;
                    }
                }
                else
                {
                    done = true;
                }
            }
            yield return null;
        }
    }

    
    
    /// <summary>
    /// Same schedule as AnimateTransformScale, applied to localPosition, so pos1 and pos2 are in
    /// the parent's space.
    /// </summary>
    public IEnumerator AnimateTransformPosition(TransformAnimator.TransformOp op, Vector3 pos1, Vector3 pos2, float delayTime, float animTime)
    {
        // process the start delay
        bool done = false;
        float currentTime = delayTime;
        while (!done)
        {
            if (currentTime <= 0f)
            {
                done = true;
            }
            else
            {
                yield return null;
            }
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        done = false;

        float t = 0f;
        currentTime = 0f;

        Vector3 targetPos = pos1;
        int LerpCount = 0;
        while (!done)
        {
            t = currentTime / animTime;
            if (t >= 1.0f)
            {
                t = 1.0f;
            }

            myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, t);

            currentTime += SimpleGUI.instance.timeDeltaReal;
            if (t == 1.0f)
            {
                LerpCount++;
                currentTime = 0f;

                if (op == TransformAnimator.TransformOp.PingPong)
                {
                    if (LerpCount == 1)
                    {
                        targetPos = pos2;
                    }
                    else
                    {
                        done = true;
                    }
                }
                else if (op == TransformAnimator.TransformOp.PingPongRepeat)
                {
                    // Odd counts head for pos2 and even counts for pos1, matching the scale
                    // version.
                    if (LerpCount % 2 == 0)
                    {
                        targetPos = pos1;
                    }
                    else
                    {
                        targetPos = pos2;
                    }
                }
                else
                {
                    done = true;
                }
            }
            yield return null;
        }
    }

    public IEnumerator AnimateTransform(float delayTime, TransformAnimator anim)
    {
        // process the start delay
        bool done = false;
        float currentTime = delayTime;
        while (!done)
        {
            if (currentTime <= 0f)
            {
                done = true;
            }
            else
            {
                yield return null;
            }
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        // After the delay, update runs once per frame with the frame time, and the coroutine ends
        // the first time it returns false. The first update happens before any yield.
        while (anim.update(SimpleGUI.instance.timeDeltaReal))
        {
            yield return null;
        }
    }

    // stub for derived classes to animate their colors.

    public virtual void animateColors(SimpleGUIElementAnimator anim)
    {
        // no op
    }

    /// <summary>
    /// The base element does no clipping; derived elements can override this.
    /// </summary>
    public virtual void setClipRect(Vector4 clipRect)
    {
        // no op
    }

    public virtual bool isContainer()
    {
        // The base element reports false; only overrides report true.
        return false;
    }
}
