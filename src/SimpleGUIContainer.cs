/*
 * Implements a Unity GUI container that places its child elements in a column, a row or a grid, or
 * leaves them where they are, and can track one selected child, drive controller navigation and
 * scroll its own transform. init registers the container with SimpleGUI and prepares an optional
 * background quad, element pool and audio source. layout() lays out every child first, then
 * measures and places them and rebuilds navigation links and scroll bounds. Selection indices
 * count only children with useAutoLayout set, and setSelection, setActiveChild, the highlight
 * quad, the selection effects and the listener all share that numbering. Touch callbacks and
 * processController move the transform toward destPos, clamped to the bounds computed during
 * layout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// A SimpleGUIElement that owns a list of child elements (listChildren) and is responsible for
/// their placement, selection state, highlight, navigation links and scrolling.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleGUIContainer")]
public class SimpleGUIContainer : SimpleGUIElement
{

	/// <summary>
	/// Chooses which placement routine layout() runs; FIXED places no children, and clampScrollPos
	/// returns positions unchanged for it.
	/// </summary>
	public enum LayoutMode
	{
		VERTICAL,
		HORIZONTAL,		
		GRID,
		FIXED
	}
    
	//**********************************************
	//**********************************************
	//**********************************************
    //MEMBER DATA
	//**********************************************
	//**********************************************
	//**********************************************
	
	//layout variables
	protected Vector2 size;
	/// <summary>
	/// Container size in relative GUI units; init converts it to world units for the background,
	/// and calcScreenRect uses it directly when autoResize is off.
	/// </summary>
	public Vector2 relSize;
	
	/// <summary>
	/// Controller axis polled by processController; controlAxis2 is only consulted on frames where
	/// this first axis produced no input, and its direction is negated when invertControlAxis2 is
	/// set.
	/// </summary>
	public InputHandler.ControllerInput controlAxis = InputHandler.ControllerInput.None;
	public InputHandler.ControllerInput controlAxis2 = InputHandler.ControllerInput.None;
	public bool invertControlAxis2 = false;
		
	/// <summary>
	/// When set, nextSelection and prevSelection press the newly selected button right after
	/// moving.
	/// </summary>
	public bool controlAutoBtnPress = false;
	/// <summary>
	/// Button whose press is consumed to press the selected element (selection mode) or the current
	/// navigation element (nav mode).
	/// </summary>
	public InputHandler.ControllerInput controlBtnPress = InputHandler.ControllerInput.None;
		
	/// <summary>
	/// Neighbouring containers that receive the selection when prevSelection or nextSelection run
	/// past the first or last child.
	/// </summary>
	public SimpleGUIContainer containerPrev = null;
	public SimpleGUIContainer containerNext = null;
		
	/// <summary>
	/// Enables navigation between children through their navUp/navDown/navLeft/navRight links;
	/// controlNavPress makes each navigation step press a SimpleButton at once.
	/// </summary>
	public bool controlNav = false;
	public bool controlNavPress = false;
	/// <summary>
	/// Child currently focused by controller navigation; null until getDefaultNavElement or
	/// setActiveChild assigns one.
	/// </summary>
	protected SimpleGUIElement currentNavElem = null;	
		
	public bool showBackground = false;
	public Material matBackground = null;
		
	/// <summary>
	/// When set, onShow hands myClipRect to every child so rendering can be clipped to it.
	/// </summary>
	public bool clipContents = false;

	public LayoutMode layoutMode = LayoutMode.VERTICAL;
	
	/// <summary>
	/// Number of columns in GRID mode; both layoutGrid and getGridElementPos wrap to a new row
	/// after this many auto-layout children.
	/// </summary>
	public int gridSize = 2;
	
	/// <summary>
	/// Centres each child across the layout direction, using the largest child width (vertical) or
	/// height (horizontal) from getMaxDims.
	/// </summary>
	public bool layoutAlignCenter = false;
	
	/// <summary>
	/// vRelBorder offsets the first child from the container corner; vRelPadding is the gap added
	/// between consecutive children.
	/// </summary>
	public Vector2 vRelBorder = Vector2.zero;
	public Vector2 vRelPadding = Vector2.zero;

	/// <summary>
	/// When set, calcScreenRect derives the container rect from the merged child rects plus border,
	/// and layout() resizes the background to match.
	/// </summary>
	public bool autoResize = false;

	/// <summary>
	/// Scrolling mode: drags and axis input move this container's transform along its layout axis.
	/// </summary>
	public bool scrollable = false;
	
	/// <summary>
	/// enableSelection turns on tap and controller selection; resetSelectionOnScroll clears the
	/// selection after a drag longer than 5% of screen height.
	/// </summary>
	public bool enableSelection = false;
	public bool resetSelectionOnScroll = true;
	/// <summary>
	/// Index selected on each layout(); -1 keeps the current selection, an index past the last
	/// auto-layout child clears it.
	/// </summary>
	public int autoSelectIndex = -1;
	/// <summary>
	/// Clears the selection when a tap lands on no auto-layout child.
	/// </summary>
	public bool resetSelectionOnFail = true;
	/// <summary>
	/// When set, tapping the already selected child deselects it instead of reselecting it.
	/// </summary>
	public bool deselectOnSameSelection = false;
	public ContainerListener containerListener = null;

	/// <summary>
	/// Makes selection changes also call setActiveChild, which highlights or pulses the selected
	/// mesh and dims the others.
	/// </summary>
	public bool setActiveChildAutoSelect = false;	
	/// <summary>
	/// Lets setSelection(int) write the newly chosen index back into autoSelectIndex, as long as
	/// autoSelectIndex was already above -1.
	/// </summary>
	public bool updateAutoSelectIndex = false;
	
	public AudioClip clipSelect = null;
	/// <summary>
	/// Highlight quad that is reparented onto the selected element and moved to its top-left
	/// corner; when null, setActiveChild uses colour pulsing instead.
	/// </summary>
	public SimpleQuad quadHilight = null;
	
	/// <summary>
	/// Prefab for this container's object pool; getGuiPoolName dereferences it, so every pool
	/// method requires it to be set.
	/// </summary>
	public GameObject prefabPoolGuiElement = null;
	
	/// <summary>
	/// Colour applied to inactive meshes in setActiveChild and used as the far end of the pulse in
	/// doPulse.
	/// </summary>
	public Color colorDim = new Color( 0.6f, 0.6f, 0.6f, 1f );
	
	protected SimpleGUIElement selection = null;
	
	/// <summary>
	/// Realtime stamp used to space selection sounds at least 0.2 s apart; layout() also sets it so
	/// the automatic selection it makes plays no sound.
	/// </summary>
	protected float timeLastSelectSound = 0f;
	
	/// <summary>
	/// Clip rectangle handed to children by onShow when clipContents is set.
	/// </summary>
	protected Vector4 myClipRect = Vector4.zero;	
	    
    protected SimpleQuad quadBg = null;
    /// <summary>
    /// Element the highlight quad is currently attached to; reset to null when the highlight is
    /// hidden.
    /// </summary>
    protected SimpleGUIElement elemHilighted = null;
    
    /// <summary>
    /// Screen positions of touch start and release, compared in processReleased to tell a drag from
    /// a tap.
    /// </summary>
    protected Vector2 posActivated = Vector2.zero;
    protected Vector2 posReleased = Vector2.zero;
    
    //-- Container layout helpers
    public float layoutSizeX = 0f;
    /// <summary>
    /// Extent of the laid-out content in world units along each axis, written by the layout
    /// routines and used as the scroll range.
    /// </summary>
    public float layoutSizeY = 0f;
    
    /// <summary>
    /// World position where the content begins; clampScrollPos uses it as one end of the scroll
    /// range.
    /// </summary>
    public float layoutStartX = 0f;
    public float layoutStartY = 0f;
        
    /// <summary>
    /// Lowest world y reached by the bottom of any auto-layout child in vertical layout, adjusted
    /// by layoutSpacer.
    /// </summary>
    public float layoutEndY = 0f;
    
    /// <summary>
    /// Added to the end of the content extent in vertical and horizontal layout; for example
    /// layoutEndY -4 with spacer 0.5 gives -3.5, shrinking layoutSizeY by 0.5.
    /// </summary>
    public float layoutSpacer = 0f;

	/// <summary>
	/// Backing field for meshPulse; doPulse keeps running while this is non-null.
	/// </summary>
	protected SimpleGUIMesh m_meshPulse = null;
        
    //-- Scroll support
    protected bool axisInput = false;
    
    /// <summary>
    /// World position the container is moving toward while scrolling; layout() resets it to the
    /// current position so a stale target is not chased.
    /// </summary>
    protected Vector3 destPos;
    
    /// <summary>
    /// Transform position recorded when a touch starts.
    /// </summary>
    protected Vector3 targetScrollPos;
          
    /// <summary>
    /// State for scrollContainerOld: timer is time since the last wheel input, position/target are
    /// scroll offsets along translationVector, and falloff/translation are per-frame step values.
    /// </summary>
    protected float timer = 0f;    
    protected float translation = 0f;    
    protected float position = 0f;    
    protected float target = 0f;    
    protected float falloff = 0f;    
    protected float input = 0f;    
    /// <summary>
    /// scrollDone ends the loop in scrollContainerOld; grabbed is true while a finger or axis holds
    /// the container, which also ends the easing coroutines.
    /// </summary>
    protected bool scrollDone = false;
    protected bool grabbed = false;
    
    /// <summary>
    /// Pending wheel input for scrollContainerOld, read and zeroed each frame.
    /// </summary>
    protected float scrollX = 0f;
    protected float scrollY = 0f;
    
    /// <summary>
    /// Offset from the container position to the grabbed world point, so the content keeps its
    /// position relative to the finger during a drag.
    /// </summary>
    protected Vector3 grabPosOffset;

    /// <summary>
    /// Vertical scroll bounds in world units: minY is the layout start and maxY is start plus
    /// layoutSizeY.
    /// </summary>
    public float minY = 0f;
    public float maxY = 0f;
    
    /// <summary>
    /// Horizontal scroll bounds set by layoutHorizontal: minX is -layoutSizeX and maxX comes out as
    /// 0.
    /// </summary>
    public float minX = 0f;
    public float maxX = 0f;

    //inertia variables
    public float speed = 0.4f;
    /// <summary>
    /// speed scales each input into the scroll target, maxAcceleration caps that per-frame change,
    /// and followSpeed scales how fast position chases target in scrollContainerOld.
    /// </summary>
    public float maxAcceleration = 0.1f;
	public float followSpeed = 0.2f;
	
    /// <summary>
    /// Direction along which scrollContainerOld translates, switched to up or right by layout mode.
    /// </summary>
    protected Vector3 translationVector = new Vector3(0,1,0);
	    
    /// <summary>
    /// When set, scrollContainerOld divides wheel input by the time since the previous input, so
    /// faster wheel turns give larger steps.
    /// </summary>
    public bool scrollWheelAcceleration = true;
    
    //**********************************************
	//**********************************************
	//**********************************************
    //METHODS
	//**********************************************
	//**********************************************
	//**********************************************

    private void Awake()
    {
    }
    
    
    //**********************************************
	//INIT
	//**********************************************    
    public override void init()
    {        
        // Guard so repeated init calls do not add a second background, registration or pool.
        if( initialized == true)
            return;

        base.init();
        
        // World-space size of the container, computed from relSize via screen size;
        // createBackground copies it into the quad.
        size = screenSizeToWorldSize( relToScreen( relSize ) );


        if( showBackground == true )
            createBackground();

        // Registers with SimpleGUI, passing true when selection, scrolling or controller
        // navigation is enabled and false otherwise.
        if( enableSelection == true || scrollable == true )
            SimpleGUI.instance.addElement( this, true );
        else if( controlNav == true )
            SimpleGUI.instance.addElement( this, true );
        else
            SimpleGUI.instance.addElement( this, false );

		initGuiPool();
		
		// A selection sound needs an AudioSource; one is added if missing, and playOnAwake is
		// turned off so it only sounds from playerSelectionAudioClip.
		if( clipSelect != null )
		{
			if( GetComponent<AudioSource>() == null )
			{
				gameObject.AddComponent<AudioSource>();
			}
			
			GetComponent<AudioSource>().playOnAwake = false;
		}
    }
       
    
    /// <summary>
    /// Builds a SimpleQuad child matching this container's size, anchor and layer; useAutoLayout is
    /// off, so the layout routines only call updatePosition on it and do not place it in the flow.
    /// </summary>
    protected void createBackground()
    {
        GameObject oChild = new GameObject( "ContainerBackground" );
        
        quadBg = (SimpleQuad)(oChild.AddComponent( typeof(SimpleQuad) ));
		quadBg.mat = matBackground;
        quadBg.size = this.size;
        quadBg.anchorPoint = anchorPoint;
        quadBg.guiLayer = guiLayer;
        
        quadBg.relPos = Vector2.zero;
        quadBg.useAutoLayout = false;
        
        
        oChild.transform.parent = myTransform;
        
        quadBg.init();                   
    }
    
    /// <summary>
    /// The pool name combines this GameObject's name with the prefab name, giving each container
    /// its own pool even when several share one prefab.
    /// </summary>
    protected string getGuiPoolName()
    {
        return gameObject.name + "_" + prefabPoolGuiElement.name;
    }
    
    /// <summary>
    /// Creates the pool with one entry and auto-expansion, so getGuiPoolElement can keep retrieving
    /// objects beyond the initial size.
    /// </summary>
    protected void initGuiPool()
    {
      	if( prefabPoolGuiElement != null )
        {
            ObjectPool p = ObjectPoolMgr.instance.createObjectPool( getGuiPoolName(), prefabPoolGuiElement, 1 );            
            
            p.autoExpand = true;
            
            p.reset();
        }   
    }
    
    /// <summary>
    /// Takes an object from this container's pool, initialises its element, announces it to
    /// SimpleGUI and adds it as a child; callers must run layout() to place it.
    /// </summary>
    public SimpleGUIElement getGuiPoolElement()
    {
        GameObject o = ObjectPoolMgr.instance.retrieveObject( getGuiPoolName() );
        
        SimpleGUIElement g = o.GetComponent<SimpleGUIElement>();
        g.init();        
        SimpleGUI.instance.notifyGuiObject( o );        
        
        this.addChildElement( g );
        
        return g;
    }
    
    public void resetGuiPool()
    {
        resetGuiPool( true );
    }
    
    /// <summary>
    /// Returns every pooled object and removes its element from listChildren, then optionally
    /// relays out the remaining children.
    /// </summary>
    public void resetGuiPool( bool doLayout )
    {
        ObjectPool p = ObjectPoolMgr.instance.getObjectPool( getGuiPoolName() );
        
        foreach( ObjectPoolEntry e in p.list )
        {
            SimpleGUIElement g = e.obj.GetComponent<SimpleGUIElement>();
            ObjectPoolMgr.instance.returnObject( e.obj );
            
            listChildren.Remove( g );
        }
        
        if( doLayout == true )
        {
            this.layout();
        }
    }
    
    /// <summary>
    /// Exposes the pool's entry list directly; callers see live entries, not a copy.
    /// </summary>
    public List<ObjectPoolEntry> getGuiObjectPool()
    {
        ObjectPool p = ObjectPoolMgr.instance.getObjectPool( getGuiPoolName() );

        return p.list;
    }

    
    //**********************************************
	//LAYOUT MECHANISMS
	//**********************************************    
    public override void show( bool immediate )   
    {
        // Order matters: children are shown and clipped before layout so their rects are current,
        // and the listener's pre/post hooks bracket the whole sequence.
        isEnabled = true;

        if( containerListener != null )
            containerListener.preShowContents( this );

        foreach( SimpleGUIElement it in listChildren )
        {
            it.show( immediate);            
        }

        if( textLabel != null )
            textLabel.show( immediate );

        this.onShow();
        
        layout();

        calcScreenRect();
       
        if( effectShow != null)
            effectShow.execute(this);

        if( containerListener != null )
            containerListener.postShowContents( this );

        // The highlight takes this container's tag and is moved to the top-left corner of the
        // selection rect (left x of lower-left, top y of upper-left).
        if( quadHilight != null )
        {
            quadHilight.tag = this.gameObject.tag;
            
            if( this.getSelection() != null )
            {
                quadHilight.setPositionScreenAbsolute( new Vector2( this.getSelection().r.getLowerLeft().x, this.getSelection().r.getUpperLeft().y ) );
                quadHilight.transform.localPosition = Vector3.zero;

            }
        }
    }
    
    //-- By Default this version clips the Element's render based on
    //-- the screen rect of this SimpleGUIContainer.
    public override void onShow()
    {
        // Every child receives the same myClipRect; nothing is applied when clipContents is off.
        if( clipContents == true )
        {     
            foreach( SimpleGUIElement it in listChildren )
            {
                it.setClipRect( myClipRect );
            }
        }
    }
    
    
    
    /// <summary>
    /// With a hide effect and a non-immediate hide, only the effect runs and the method returns;
    /// children, label and onHide are then not processed here.
    /// </summary>
    public override void hide( bool immediate )
    {
        isEnabled = false;

        if( containerListener != null)
            containerListener.preHideContents( this );

        if( effectHide != null && immediate == false )
        {
            effectHide.execute(this);
            return;            
        }
        
        foreach( SimpleGUIElement it in listChildren )
        {
            it.hide( immediate);            
        }                

        if( textLabel != null )
            textLabel.hide( immediate );

        this.onHide();
    }
     
    /// <summary>
    /// Empty hook called at the end of an immediate or effect-less hide, for subclasses.
    /// </summary>
    public override void onHide()
    {
    }
    
    /// <summary>
    /// Starts AnimatePositionContainerGui as a coroutine on this component, so it stops if the
    /// object is disabled.
    /// </summary>
    public void animateToPositionGuiRelative2( Vector2 relPos, float delayTime, float animTime )
    {
        this.StartCoroutine( AnimatePositionContainerGui( relPos, delayTime, animTime ) );
    }

    /// <summary>
    /// First waits delayTime using SimpleGUI's real delta time, then blends relPos toward the
    /// target and relays out every frame until animTime has passed.
    /// </summary>
    public IEnumerator AnimatePositionContainerGui( Vector2 targetRelPos, float delayTime, float animTime )
    {
        bool done = false;
        float currentTime = delayTime;
       
        while( !done )
        {
            if( currentTime <= 0f )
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
        
        while( !done )
        {
            // Each frame blends from the already moved relPos with growing t, so motion
            // front-loads; the frame where t reaches 1 puts relPos exactly on the target.
            t = currentTime/animTime;
            if( t >= 1f ) 
            {
                t = 1f;
                done = true;
            }
            
            this.relPos = Vector2.Lerp( this.relPos, targetRelPos, t );

            currentTime += SimpleGUI.instance.timeDeltaReal;
            
            this.layout();
            
            yield return null;
        }
        
        this.layout();
    }
    
    /// <summary>
    /// Reorders listChildren with SimpleGUIElement.Compare; layout runs this each time, so list
    /// order (and therefore selection indices) follows that comparison.
    /// </summary>
    public void sortElements()
    {
        Util.InsertionSort<SimpleGUIElement>( listChildren, SimpleGUIElement.Compare );
    }

	/// <summary>
	/// Returns the live child list; changes to it affect this container directly.
	/// </summary>
	public List< SimpleGUIElement > getChildren()
	{
		return listChildren;
	}
		

    /// <summary>
    /// Runs in a fixed order: own position, sort, each child's own layout, own rect, placement by
    /// mode, background, automatic selection, navigation default, and finally the scroll target
    /// reset.
    /// </summary>
    public override void layout()
    {
        //-- update my position
		this.updatePosition();
		
		//-- resort child layout elements
		sortElements();
		
       //-- update my children positions
        foreach( SimpleGUIElement g in listChildren )
        {
            // Children must lay themselves out first so their rects are current before getMaxDims
            // measures them and the placement routines use their sizes.
            g.layout();
        }
		
		//-- calc my bounding rect
		calcScreenRect();
		
		//-- position me and my children	
		if( layoutMode == LayoutMode.VERTICAL )
		{
			layoutVertical();
		}
		else if( layoutMode == LayoutMode.HORIZONTAL )
		{
			layoutHorizontal();
		}
		else if( layoutMode == LayoutMode.GRID )
		{
			layoutGrid();
		}
        else if (layoutMode == LayoutMode.FIXED)
        {

        }

        //-- BackgroundQuad maintenence

        if (showBackground == true)
        {            
            // Recomputed so an autoResize background matches the rect after children were placed.
            calcScreenRect();

            if (autoResize == true)
            {
                Vector2 v = screenSizeToWorldSize(r.getSize());
                quadBg.setSize(v);
            }
            

            quadBg.updatePosition();
        }

        //-- selection
        if( enableSelection == true || autoSelectIndex > -1 )
        {
            timeLastSelectSound = Time.realtimeSinceStartup;
            
            // If autoSelectIndex names an existing auto-layout child it is selected; -1 keeps the
            // current selection; any other value, such as 5 with only 3 children, clears it.
            if( this.hasSelectionIndex( autoSelectIndex) )
            {
                this.setSelection( autoSelectIndex );
                
                if( setActiveChildAutoSelect == true )
                {
                    this.setActiveChild( getSelection(), false );
                }
            }
            else if( autoSelectIndex == -1 )
            {
                if( setActiveChildAutoSelect == true )
                {
                    this.setActiveChild( getSelection(), false );
                }
            }
            else
            {
                this.setSelection( -1 );
            }
        }

        //-- controll nav
        if( controlNav == true && InputHandler.hasController == true )
        {
            // With a controller present, layout always resets navigation focus to the first
            // auto-layout child.
            SimpleGUIElement g = getDefaultNavElement();

            if( g != null )
            {
                this.setNavElement( g );
            }
        }
        
        //-- scroll Support        
        destPos = myTransform.position;        
    }
    
    
    /// <summary>
    /// Produces r, the container's screen rect in lower-left form; an empty child list gives a zero
    /// rect.
    /// </summary>
    public override void calcScreenRect()
    {
		//-- if there are no children, clear this container
		if( listChildren.Count < 1 )
		{
			r.Set( 0f,0f,0f,0f );			
			return;			
		}
        
        //AutoResize - merge in all the content bounds
        if (this.autoResize == true)
        {
            int i = 0;
            
            foreach (SimpleGUIElement g in listChildren)
            {
                RectLL rChildBounds = g.r;

                if (i == 0)
                {
                    // The first child seeds the rect and each later child grows it by merge, so
                    // the result spans all children, including ones without auto layout.
                    r.Set(rChildBounds.left, rChildBounds.bottom, rChildBounds.getWidth(), rChildBounds.getHeight());
                }
                else
                {
                    r.merge(rChildBounds);
                }

                ++i;
            }           
            
            //offset by border padding
            Vector2 vOffset = getBorderScreenOffset();
            
            // Grows the merged rect by twice the border on each axis; the -2 factor undoes the
            // negated y that getBorderScreenOffset produces.
            r.expand( vOffset.x*2.0f, vOffset.y*-2.0f);
        }
        else
        {
            
            //the container and the children are anchored to the same point
            Vector2 vPos = this.guiToScreen(relPos);

            // relPos is the top-left corner, so the bottom edge is its y minus the height; for
            // example top 500 and height 200 give a rect from y 300 to 500.
            Vector2 vSize = relToScreen(relSize);
            
            r.Set( vPos.x, vPos.y-vSize.y, vSize.x, vSize.y);
        }
    }
    
    /// <summary>
    /// Border as a screen offset with y negated, so adding it to a top-left position moves right
    /// and down.
    /// </summary>
    public Vector2 getBorderScreenOffset()
    {
        return relToScreen( new Vector2( vRelBorder.x, -vRelBorder.y) );
    }
    
    public Vector2 getBorderRelOffset()
    {
        return new Vector2( vRelBorder.x, -vRelBorder.y);
    }
    
    /// <summary>
    /// Largest width and largest height over auto-layout children, taken independently (they may
    /// come from different children); zero when there are none.
    /// </summary>
    protected virtual Vector2 getMaxDims()
    {
        Vector2 vMax = Vector2.zero;
        
        foreach ( SimpleGUIElement g in listChildren )
        {
			if( g.useAutoLayout == false )
				continue;			
				
            if( g.r.getWidth() > vMax.x )
            {
                vMax.x = g.r.getWidth();
            }
            
            if( g.r.getHeight() > vMax.y )
            {
                vMax.y = g.r.getHeight();
            }
        }
        
        return vMax;
    }   
    
    /// <summary>
    /// Stacks auto-layout children downward from the top-left plus border, chains them into a
    /// circular up/down list and records the vertical content extent for scrolling.
    /// </summary>
    protected virtual void layoutVertical()
    {
        Vector2 vNext = this.guiToScreen( getInheritedPos() );

		//add in border offset
		vNext += getBorderScreenOffset();

        // Screen-space padding step, negative in y so each next child moves further down.
        Vector2 vTranslate = relToScreen( new Vector2( 0f, -vRelPadding.y ) );
        
        Vector2 vMax = getMaxDims();

		
		//-- variables for binding linked-list relationships
		SimpleGUIElement gUp = null;
		SimpleGUIElement gDown = null;

		//-- calc layoutStart/endY
		layoutStartY = myTransform.position.y;		
		layoutEndY = layoutStartY;
		
        foreach( SimpleGUIElement g in listChildren )
        {
		
			// Children without auto layout keep their own position and stay out of the navigation
			// chain and the extent.
			if( g.useAutoLayout == false )
			{
				g.updatePosition();
				continue;
			}
            
            Vector2 vPos = vNext;
           
            //-- position for horizontal alignment                        
            if( layoutAlignCenter == true )
            {
                // Centres within the widest child: for a widest width of 200 and a child of 120
                // the child moves 40 to the right.
                vPos.x += ( vMax.x * 0.5f ) - ( (g.r).getWidth() * 0.5f );
            }
            
            g.setPositionScreenAbsolute(vPos);
			g.positionLabel();
            
            //-- set next position
            vNext.y = g.r.getLowerLeft().y;
            vNext += vTranslate;
            
			//-- layout selection list
			
			if( gUp == null )
			{
				//-- first element will store the up link to the last element
				gUp = g;
			}
			//nav
			
			g.navUp = gDown;
			
			if( gDown != null )
			{
				gDown.navDown = g;
			}
			
			gDown = g;
			
			
			//calc the layoutEndY value
			
			float gYPos = gDown.getTransform().position.y - gDown.getWorldSize().y;
			
			if( gYPos < layoutEndY )
				layoutEndY = gYPos;

        }
        
        //-- calc layoutSize Y        
        layoutStartY = myTransform.position.y;
		
		//-- set up linked list
		if( gDown != null )
			gDown.navDown = gUp;
		
		if( gUp != null )
			gUp.navUp = gDown;
		
		//-- bottom of container may be outside the bounds of the elements - if
		//-- there are no children.
		if( gDown == null )
			layoutEndY = layoutStartY;
			
		layoutEndY += layoutSpacer;
					
        // Positive distance from the top to the bottom of the content; for start 0 and end -3.5
        // the size is 3.5.
        layoutSizeY = layoutStartY - layoutEndY;
        
		//-- update scroll data        
        target = 0f;
        position = 0f;
                
        minY = layoutStartY;
        maxY = layoutStartY + layoutSizeY;
    }
    
    
    
    /// <summary>
    /// Places auto-layout children left to right, chains them into a circular left/right list and
    /// records the horizontal content extent.
    /// </summary>
    protected virtual void layoutHorizontal()
    {
        Vector2 vNext = this.guiToScreen( getInheritedPos() );
        
        //add in border offset
        vNext += getBorderScreenOffset();


        layoutStartX = myTransform.position.x;
        float vNextMaxX = layoutStartX;
        
        // Padding added after each child's right edge.
        Vector2 vTranslate = relToScreen( new Vector2( vRelPadding.x, 0f ) );
        
        
        Vector2 vMax = getMaxDims();
        
		SimpleGUIElement gLeft = null;
        SimpleGUIElement gRight = null;        

        foreach( SimpleGUIElement g in listChildren )
        {
            if( g.useAutoLayout == false )
			{
				g.updatePosition();
				continue;
			}
            
            Vector2 vPos = vNext;
           
            //-- position for vertical alignment                        
            if( layoutAlignCenter == true )
            {
                // Centres vertically within the tallest child; screen y grows upward here, so
                // subtracting moves the child down by half the height difference.
                vPos.y -= ( vMax.y * 0.5f ) - ( (g.r).getHeight() * 0.5f );
            }
            
            g.setPositionScreenAbsolute(vPos);
            g.positionLabel();
			
            //-- set next position
            vNext.x = g.r.getLowerRight().x;
            vNext += vTranslate;
            

			//-- store up linkage
			if( gLeft == null )
			{
				//-- first element will store the up link to the last element
				gLeft = g;
			}
            
            //nav
			
			g.navLeft = gRight;
            
			if( gRight != null )
			{
				gRight.navRight = g;
			}
            
            gRight = g;
                                    
            // Rightmost world x of any child, tracked so layoutSizeX covers the widest reach even
            // when children differ in size.
            float gXPos = gRight.getWorldBounds().max.x;
            
            if( gXPos > vNextMaxX )
                vNextMaxX = gXPos;
			
        }
        
        //-- set up linked list
        
        if( gLeft != null )
            gLeft.navLeft = gRight;
        
        if( gRight != null )
            gRight.navRight = gLeft;
        
        
   		//-- calc layoutSize X        
        layoutStartX = myTransform.position.x;
        
        // The extent is measured from the first auto-layout child's world x rather than the
        // container origin when one exists.
        if( gLeft != null ) 
        {
            layoutStartX = gLeft.getTransform().position.x;
        }
        
        
        //-- right most pos
        if( gRight == null )
            vNextMaxX = layoutStartX;
       
        vNextMaxX += layoutSpacer;
        
        
        
		layoutSizeX = vNextMaxX - layoutStartX;
        
        // Clamped at zero so an empty or oddly placed row never gives a negative scroll range.
        if( layoutSizeX < 0f )
            layoutSizeX = 0f;
       
		//-- update scroll data
        target = 0f;
        position = 0f;
        
        // minX becomes the negative content width and maxX comes out as 0.
        minX = -layoutSizeX;
        maxX = minX + layoutSizeX;
		
    }
    
    /// <summary>
    /// Fills rows of gridSize uniform cells, each as large as the biggest child plus padding, and
    /// derives the content height from the row count.
    /// </summary>
    protected virtual void layoutGrid()
    {
        Vector2 vNext = this.guiToScreen( getInheritedPos() );
        
        //add in border offset
        vNext += getBorderScreenOffset();

        layoutStartX = myTransform.position.x;
        layoutStartY = myTransform.position.y;
        
		
        
        Vector2 vTranslate = relToScreen( new Vector2( vRelPadding.x, 0f ) );
        
        Vector2 vTranslate2 = relToScreen( new Vector2( 0f, -vRelPadding.y ) );
          
        Vector2 vMax = getMaxDims();
        
        float initPosX = vNext.x;
        int i = 0;
        int rowCount = 0;
        
        foreach( SimpleGUIElement g in listChildren )
        {
            if( g.useAutoLayout == false )
			{
				g.updatePosition();
				continue;
			}
           
            // Each child's top-left goes at the cell origin; cells are uniform, so smaller
            // children are not centred in them.
            g.setPositionScreenAbsolute(vNext);
			
			//offset the element, accounting for padding
            vNext.x += vMax.x;
            vNext.x += vTranslate.x;
			
			//wrap back around to the start of the next row
            
            i++;
            
            // After gridSize children the row ends: y steps down by the tallest child plus padding
            // and x returns to the first column.
            if( i == gridSize)
            {             
                i = 0;
                vNext.y -= vMax.y;                
                vNext.y += vTranslate2.y;

                vNext.x = initPosX;

                rowCount++;
            }                     
        }
        
        //-- calc layoutSize Y from the rows, the last one counted also when it is not full
        if( i > 0 )
            rowCount++;
        
        // Row height is vMax.y minus the (negative) padding step, converted to world units; only
        // the y part is used.
        layoutSizeY = screenSizeToWorldSize( new Vector2( 0f, rowCount * ( vMax.y - vTranslate2.y ) ) ).y;
        
		//-- update scroll data
        target = 0f;
        position = 0f;
        
        minY = layoutStartY;
        maxY = layoutStartY + layoutSizeY;
        
    }
    
    /// <summary>
    /// Returns the auto-layout child at column x and row y, or null when that cell is empty or
    /// outside the grid.
    /// </summary>
    protected SimpleGUIElement getGridElement( int x, int y )
    {
        int this_x = -1;
        int this_y = -1;
        
        foreach( SimpleGUIElement g in listChildren )
        {
            if( g.useAutoLayout == false )
                continue;
                
            if( getGridElementPos( g, out this_x, out this_y ) == true )
            {
                if( this_x == x && this_y == y )
                {
                    return g;
                }
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Walks auto-layout children in list order: this_y counts the column and wraps at gridSize
    /// while this_x counts rows, so x returns the column and y the row.
    /// </summary>
    protected bool getGridElementPos( SimpleGUIElement elemToFind, out int x, out int y )
    {
        x = -1;
        y = -1;
        
        if( elemToFind == null )
            return false;
        
        int this_x = 0;
        int this_y = 0;
        
        foreach( SimpleGUIElement g in listChildren )
        {
         	if( g.useAutoLayout == false )
                continue;
                
            if( elemToFind == g )
            {
                // For example with gridSize 3 the fifth auto-layout child gives x 1 (column) and y
                // 1 (row).
                x = this_y;
                y = this_x;
                
                return true;
            }
            
            ++this_y;
            
            if( this_y == gridSize)
            {             
                this_y = 0;
                
                ++this_x;
            }               
        }
        
        return false;
    }


	//**********************************************
	//**********************************************
	//**********************************************
    //DISPLAY
	//**********************************************
	//**********************************************
	//**********************************************
    public override bool isInBounds( Vector2 pos,  int fingerId)
    {
        // Hit test against the container's own screen rect; fingerId does not affect the result.
        if( r.Contains( pos) == true )
            return true;
            
        return false;
    }

	


	//**********************************************
	//**********************************************
	//**********************************************
    //CONTROL
	//**********************************************
	//**********************************************
	//**********************************************

    public override bool isContainer()
    {
        return true;
    }
    
    /// <summary>
    /// Destroys every child GameObject, empties the list and clears the selection, which also hides
    /// the highlight.
    /// </summary>
    public void destroyContents()
	{
		foreach( SimpleGUIElement g in listChildren)
		{
            GameObject.Destroy( g.gameObject );
		}
		
		listChildren.Clear();
		this.setSelection( -1 );
	}
    
    /// <summary>
    /// Detaches children to tNewParent instead of destroying them, optionally hiding each one, then
    /// empties the list.
    /// </summary>
    public void clearChildren( bool hideChildren, Transform tNewParent )
    {
        this.selection = null;
        
        foreach( SimpleGUIElement g in listChildren )
        {
            //-- clear the parent transform!
            g.clearParent( tNewParent );
            
            if( hideChildren == true )
                g.hide(true);
        }
        
        //-- clear the list
        listChildren.Clear();
		this.setSelection( -1 );

    }
	
	
	/// <summary>
	/// Only acts when selection is enabled, so neighbouring containers without selection are left
	/// untouched.
	/// </summary>
	public void clearSelection()
	{
		if( enableSelection == true )
		{
			setSelection( -1 );
		}
	}

	/// <summary>
	/// Plays clipSelect at most once per 0.2 s of real time, restarting the source if it is still
	/// playing.
	/// </summary>
	protected void playerSelectionAudioClip()
	{
		if( clipSelect != null )
		{
			
			if( Time.realtimeSinceStartup - timeLastSelectSound > 0.2f )
			{
				timeLastSelectSound = Time.realtimeSinceStartup;
				
				
				
				if( GetComponent<AudioSource>().isPlaying )
					GetComponent<AudioSource>().Stop();
			
				GetComponent<AudioSource>().clip = clipSelect;
				
				GetComponent<AudioSource>().Play();
			}
			
		}	
	}
	
	
	/// <summary>
	/// index counts only auto-layout children; for children [A, background, B] with the background
	/// not auto-laid-out, index 1 selects B.
	/// </summary>
	public virtual void setSelection( int index )
	{
		// Shows or hides the highlight up front; a successful match repositions it in
		// setSelection(SimpleGUIElement).
		if( quadHilight != null )
		{
			if( index < 0 )
				hideHilight();
			else
				quadHilight.show( true );
		}

		int i = 0;
		
        foreach( SimpleGUIElement g in listChildren )
        {
            if( g.useAutoLayout == false )
                continue;
                
			if( i == index )
			{
				setSelection( g );

				if( autoSelectIndex > -1 &&  updateAutoSelectIndex == true )
				{
					autoSelectIndex = i;
				}

				return;
			}
			
			i++;
        }
     
        //-- no selection found
        selection = null;
        
        // When nothing matches, the listener is told and effects run only if a listener is set;
        // the highlight is hidden either way.
        if( containerListener != null )
        {
            this.onSelectionChangedInternal();
            
            containerListener.selectionChanged( this );		
			
			//effects
			this.runSelectionEffects();
		
		}
		
		hideHilight();		
	}	
	
	/// <summary>
	/// Stores the element as the selection, moves the highlight onto it, notifies the listener,
	/// runs selection effects and plays the sound; null only clears the selection and hides the
	/// highlight.
	/// </summary>
	public void setSelection( SimpleGUIElement elem )
	{
		if( elem == null )
		{ 
			selection = null;
		
			if( quadHilight != null )
			{
				hideHilight();
			}
			
			return;
		}
		
		selection = elem;
		
		print ("selection hilight: " + elem.gameObject.name);
		
		// Refreshes the element's rect so the highlight goes to its current on-screen corner.
		elem.calcScreenRect();
			
		if( quadHilight != null )
		{
			Vector2 vNext = this.guiToScreen( getInheritedPos() );

			//add in border offset
			vNext += getBorderScreenOffset();

            // Parenting the highlight to the element makes it follow the element as it scrolls or
            // moves; the scale is then reset to one.
            quadHilight.transform.parent = elem.transform;

			quadHilight.setPositionScreenAbsolute(new Vector2(elem.r.getLowerLeft().x, elem.r.getUpperLeft().y));
			quadHilight.transform.localScale = Vector3.one;
			
			quadHilight.show( true );
			
			elemHilighted = elem;
		}
			
        if( containerListener != null )
		{
			containerListener.selectionChanged( this );		
		}
		
		//effects
		this.runSelectionEffects();
		
		this.playerSelectionAudioClip();			
	}
	
    /// <summary>
    /// Hides the highlight and parents it back under the SimpleGUI object, so it no longer follows
    /// the element it was on.
    /// </summary>
    public void hideHilight()
    {        
		if( quadHilight != null )
		{
			quadHilight.hide( true );
            quadHilight.transform.parent = SimpleGUI.instance.transform;
            elemHilighted = null;
		}
    }

	/// <summary>
	/// Runs the activated effect on the selected auto-layout child and the deactivated effect on
	/// every other auto-layout child; nothing runs when neither effect is set.
	/// </summary>
	protected void runSelectionEffects()
	{
		if( effectActivated == null && effectDeactivated == null )
			return;
		
		SimpleGUIElement gSelected = getSelection();
		
        foreach( SimpleGUIElement g in listChildren)
        {
			//-- skip over effect layouts
            if( g.useAutoLayout == false )
                continue;
			
			if( g == gSelected )
			{
				if( effectActivated != null)
					effectActivated.execute(g);
			}
			else {
				if( effectDeactivated != null)
					effectDeactivated.execute(g);
			}
		}
		
	}
	
	//element state
	public void setActiveChild( SimpleGUIElement elemActive, bool triggerSelection )
	{
		int i = 0;
		int iSelection = -1;
		
        foreach( SimpleGUIElement g in listChildren)
        {
            if( g.useAutoLayout == false )
                continue;

            
            // Non-mesh children still advance the index so iSelection matches the numbering used
            // by setSelection(int).
            if( g is SimpleGUIMesh == false )
            {
				i ++;
				continue;
            }
						
			SimpleGUIMesh sgm = (SimpleGUIMesh)g;
			
			if( g == elemActive )
			{
				iSelection = i;
				
                if( quadHilight != null)
                {
                    quadHilight.setPositionScreenAbsolute(sgm.r.getCenter() );
                    quadHilight.show( false );
                    
                    elemHilighted = g;
                }
                else
                {
				    meshPulse = sgm;
                   
                    sgm.setColor( Color.white );
                
                    if( sgm.getTextElement() != null )                        
                        sgm.getTextElement().setTextColor( Color.white);
                        
				    sgm.updateMesh();
                }
				
				// Keeps controller navigation focus in step with the active child when navigation
				// is in use.
				if( InputHandler.hasController == true && this.controlNav == true )						
					currentNavElem = g;
			}
			else
            {
                if( quadHilight == null )
                {
				    sgm.setColor( colorDim );
                
                    if( sgm.getTextElement() != null )
                    {
                        sgm.getTextElement().setTextColor( colorDim );
                    }
				    sgm.updateMesh();
				}
			}
			
			i ++;
		}
		
		// triggerSelection then selects the same index, which moves the highlight to the top-left
		// corner; if elemActive was not found the highlight is hidden.
		if( iSelection > -1 )
		{
			if( triggerSelection == true )
			{
				this.setSelection( iSelection );
			}
		}
		else
		{
            hideHilight();			
		}
	}
			
	
	

    /********************/
    protected SimpleGUIMesh meshPulse
    {
        get
	    {
    	    return m_meshPulse;
	    }
	    set
	    {	        
	        if( m_meshPulse != null )
            {                
	            m_meshPulse.setColor( Color.white);                
	        }
	        
	        m_meshPulse = value;
	        
	        
	        if( m_meshPulse == null )
	        {                
                this.StopCoroutine("doPulse");
	        }
	        else
	        {
	            m_meshPulse.setColor( Color.white );
	            this.StopCoroutine( "doPulse" );
	            this.StartCoroutine( "doPulse" );
	        }
	    }
	}    
	
	/// <summary>
	/// Pulses the mesh over one second per leg: first from its current colour to white, then white
	/// to colorDim, then colorDim to white, and so on.
	/// </summary>
	protected IEnumerator doPulse()
	{
	    float t = 0f;
	    float currentTime = 0f;
        
        int lerpCount = 0;
        
        Color targetColor = Color.white;
        Color startColor = Color.white;
        
        Color c1 = Color.white;
        Color c2 = colorDim;
        
        if( m_meshPulse != null )
        {
            startColor = m_meshPulse.color;
        }
	    
        while( m_meshPulse != null)
        {
            // While the mesh is disabled the time does not advance, so the pulse pauses rather
            // than skips.
            if( m_meshPulse.isEnabled == true )
            {                
                t = currentTime/1f;
                        
                if( t  >= 1f)
                {
                    t = 1f;
                }
            
                m_meshPulse.setColor( Color.Lerp( startColor, targetColor, t) );
                m_meshPulse.updateMesh();
                
                // Text alpha follows the mesh alpha so the label fades together with the mesh.
                if( m_meshPulse.hasText() == true )
                    m_meshPulse.getTextElement().setTextAlpha( m_meshPulse.color.a );
                
                currentTime += SimpleGUI.instance.timeDeltaReal;
            
                // At the end of a leg, odd counts head toward colorDim and even counts back to
                // white; the first leg ends with count 1, so the second leg dims.
                if( t == 1f)
                {
                    lerpCount ++;
                    currentTime = 0f;
                    
                    if( lerpCount % 2 == 0 )
                    {   
                        targetColor = c1;
                        startColor = c2;
                    }
                    else {
                        targetColor = c2;
                        startColor = c1;
                    }
                }
            }
            
            yield return null; 
        }
	}
	/***************/

	public bool hasSelectionIndex( int index )
	{
		if( index < 0 )
			return false;
		
		int i = 0;
		
        foreach( SimpleGUIElement g in listChildren )
        {
            if( g.useAutoLayout == false )
                continue;
                
			if( i == index )
				return true;
			
			i ++;
        }
		
		return false;
	}
	
	/// <summary>
	/// Empty hook called before the listener when a selection by index finds no match.
	/// </summary>
	protected virtual void onSelectionChangedInternal()
	{
	}
	
	/// <summary>
	/// Number of selectable children, i.e. the auto-layout ones.
	/// </summary>
	public int getSelectionCount()
	{
		int count = 0;
		
		 foreach( SimpleGUIElement g in listChildren )
        {
            if( g.useAutoLayout == false )
                continue;
			
			count ++;
		}
		
		return count;
	}
	
	/// <summary>
	/// Position of the selection among auto-layout children, or -1 when nothing is selected or the
	/// selection is not an auto-layout child.
	/// </summary>
	public int getSelectionIndex()
	{
		int i = 0;
		
        foreach( SimpleGUIElement g in listChildren )
        {
            if( g.useAutoLayout == false )
                continue;
                
            if( g == selection )
            {
                return i;
            }
                
			i ++;
        }
		
		return -1;		
	}
    
    public SimpleGUIElement getSelection()
    {
        return selection;
    }
    

	

	//callbacks
	public void setContainerListener( ContainerListener listener )
	{
		containerListener = listener;
	}
	
	
	
	//**********************************************
	//SCROLLING
	//**********************************************
	
	//this should clamp the dest vector3. Camera-looking vs left/right
	protected Vector3 clampScrollPos( Vector3 v )
	{
		Vector3 vRet;

		if(layoutMode == LayoutMode.HORIZONTAL)
		{
			vRet = v;
			vRet.x = Mathf.Clamp( v.x, layoutStartX - layoutSizeX, layoutStartX ); //layoutStartX = myTransform.position.x
			return vRet;
		}
		else if( layoutMode == LayoutMode.VERTICAL || layoutMode == LayoutMode.GRID)
		{
			vRet = v;
			vRet.y = Mathf.Clamp( v.y, layoutStartY, maxY ); //layoutStartY - myTransform.position.y
			return vRet;
		}
		
		//-- for gui layouts, just use the desired position
		return v;		
	}
	
	//gets the position for the anchorPoint in the current container's scrolling selection
	protected Vector3 getWorldPointAnchor(Vector2 posScreen)
	{
		Vector3 vRet = myCam.ScreenToWorldPoint( new Vector3( posScreen.x, posScreen.y, myCam.nearClipPlane) );
		
		vRet.z = myTransform.position.z;
		
		if(layoutMode == LayoutMode.VERTICAL || layoutMode == LayoutMode.GRID)
		{
			vRet.x = myTransform.position.x;
		}
		else
		{
			vRet.y = myTransform.position.y;
		}

		return vRet;
	}

    /// <summary>
    /// Handles the axes first (second axis only if the first gave no input), then the press button,
    /// which presses the selection in selection mode or the nav element in nav mode.
    /// </summary>
    public override void processController( )
    {
        if( controlAxis != InputHandler.ControllerInput.None )
        {            
            if( processControllerAxis( controlAxis, false) == false )
            {
                if( controlAxis2 != InputHandler.ControllerInput.None )
                    processControllerAxis( controlAxis2, invertControlAxis2);
            }
        }
        
        if( controlBtnPress != InputHandler.ControllerInput.None )
        {
            if( enableSelection == true )
            {
                 if( InputHandler.instance.mapControllerInput[ controlBtnPress ].getButtonDownConsume() == true )
                 {
                     this.simulatePressSelection();
                 }
            }
            else if( controlNav == true )
            {
                if( InputHandler.instance.mapControllerInput[ controlBtnPress ].getButtonDownConsume() == true )
                 {
                     this.simulatePressNav();
                 }
            }
        }
    }
    
    //move processing down to the subclass - in case the axis mapping
    //should be overridden in a heirarchy
    public virtual bool processControllerAxis( InputHandler.ControllerInput axis, bool invertAxis )
    {
        // Cleared first so the return value reports only this call's input; selection, scrolling
        // and navigation are tried in that priority.
        axisInput = false;
        
        if( enableSelection == true )
        {
            int axisDir = InputHandler.instance.mapControllerInput[ axis ].getAxisDiscreteWithInterval();
            
            if( invertAxis == true )
            {
                axisDir *= -1;
            }
            
            // Grid selection moves by column and row through getGridElementPos and
            // setGridSelection; moving off the grid finds no element and keeps the selection.
            if( layoutMode == LayoutMode.GRID )
            {
                GuiNavDir navDir = getNavDir( axis, axisDir );
                
                if( navDir != GuiNavDir.NONE )
                {
                    axisInput = true;
                    
                    int x = 0;
                    int y = 0;
                    
                    if( getGridElementPos( getSelection(), out x, out y ) == true )
                    {
                        if( navDir == GuiNavDir.RIGHT )
                        {
                            setGridSelection( x + 1, y);
                        }
                        else if( navDir == GuiNavDir.LEFT )
                        {
                            setGridSelection( x - 1, y);
                        }
                        else if( navDir == GuiNavDir.DOWN )
                        {
                            setGridSelection( x, y + 1);
                        }
                        else if( navDir == GuiNavDir.UP )
                        {
                            setGridSelection( x, y - 1 );
                        }
                    }
                }
            }            
            else if( axisDir == 1 )
            {
                axisInput = true;
                
                // A positive axis means up for vertical lists, which is the previous child; in any
                // other mode it means the next child.
                if( layoutMode == LayoutMode.VERTICAL )
                {
                    prevSelection();
                }
                else 
                {
                    nextSelection();
                }
            }
            else if( axisDir == -1 )
            {
                axisInput = true;
                
                if( layoutMode == LayoutMode.VERTICAL )
                {
                    nextSelection();
                }
                else
                {
                    prevSelection();
                }
            }
            else
            {
                axisInput = false;
            }
        }
        else if( scrollable == true )
        {
            int axisDir = InputHandler.instance.mapControllerInput[ axis ].getAxisDiscrete();

            if( invertAxis == true )
            {
                axisDir *= -1;
            }
            
            if( axisDir != 0 )
            {
                axisInput = true;
                
                // The first frame with input only marks the container as grabbed; movement starts
                // on the following frame.
                if( grabbed == false )
                {
                    grabbed = true;
                }
                else
                {
                    // Simulates a drag: takes the container centre as the grab point and shifts it
                    // by half a unit per axis step, scaled by the player's swipe sensitivity.
                    Vector2 pos = r.getCenter();                    
                    grabPosOffset = getWorldPointAnchor( pos ) - myTransform.position;                    

                    Vector2 offsetDir = Vector2.one;
                    offsetDir *= 0.5f;                    
                    offsetDir *= (float)axisDir;
    		        offsetDir *= GameActorPlayer.instance.getSwipeLook().sensitivity;
    		        
                    Vector2 posNew = pos + offsetDir;
    			    
    			    destPos = getWorldPointAnchor( posNew ) - grabPosOffset;
    			        			    
			        destPos = clampScrollPos( destPos );                                
    			    
    			    // Eases toward the clamped target at a factor of delta time times 7, about 12%
    			    // of the gap per frame at 60 fps.
    			    myTransform.position = Vector3.Lerp( myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 7f );
                }
            }
            else {
                      
                // With no input the grab ends and scrollContainer eases toward the last destPos.
                grabbed = false;

                this.StartCoroutine( scrollContainer() );
            }
        }
        else if( controlNav == true )
        {  
            int axisDir = InputHandler.instance.mapControllerInput[ axis ].getAxisDiscreteWithInterval();
            
            if( invertAxis == true )
            {
                axisDir *= -1;
            }
            
            GuiNavDir navDir = getNavDir( axis, axisDir );
            
            if( navDir != GuiNavDir.NONE )
            {
                axisInput = true;
                
                onNavDir( navDir );
            }
        }
        
        return axisInput;
    }

    public enum GuiNavDir
    {
        RIGHT,
        LEFT,
        UP,
        DOWN,
        NONE
    }
    
    /// <summary>
    /// DpadY, LStickY and RStickY are treated as vertical; +1 gives UP or RIGHT and -1 gives DOWN
    /// or LEFT by that test, and 0 gives NONE.
    /// </summary>
    protected GuiNavDir getNavDir( InputHandler.ControllerInput axis, int axisDir )
    {
        bool axisVert = false;
        
        if( axis == InputHandler.ControllerInput.DpadY )
        {
            axisVert = true;
        }
        else if( axis == InputHandler.ControllerInput.LStickY )
        {
            axisVert = true;
        }
        else if( axis == InputHandler.ControllerInput.RStickY )
        {
            axisVert = true;
        }
        
        if( axisDir != 0 )
        {
            if( axisDir == 1 && axisVert == true )
            {
                return GuiNavDir.UP;
            }
            else if( axisDir == 1 && axisVert == false )
            {
                return GuiNavDir.RIGHT;
            }
            else if( axisDir == -1 && axisVert == true )
            {
                return GuiNavDir.DOWN;
            }
            else
            {
                return GuiNavDir.LEFT;
            }
        }
        
        return GuiNavDir.NONE;
    }
    
    /// <summary>
    /// Without a current element the first default element is focused; otherwise the link in the
    /// given direction is followed, and a missing link leaves focus unchanged.
    /// </summary>
    protected virtual void onNavDir( GuiNavDir navDir )
    {
        Debug.Log("Nav: " + navDir );
        
        if( currentNavElem == null )
        {
            SimpleGUIElement g = getDefaultNavElement();
            
            if( g != null )
            {
                setNavElement( g );
            }
        }
        else if( navDir == GuiNavDir.RIGHT && currentNavElem.navRight != null )
        {
            setNavElement( currentNavElem.navRight );
        }
        else if( navDir == GuiNavDir.LEFT && currentNavElem.navLeft != null )
        {
            setNavElement( currentNavElem.navLeft );
        }
        else if( navDir == GuiNavDir.UP && currentNavElem.navUp != null )
        {
            setNavElement( currentNavElem.navUp );
        }
        else if( navDir == GuiNavDir.DOWN && currentNavElem.navDown != null )
        {
            setNavElement( currentNavElem.navDown );
        }
    }
    
    /// <summary>
    /// With controlNavPress a SimpleButton is pressed at once and the highlight is not moved;
    /// otherwise the highlight goes to the element's centre for CENTER anchors, else to its
    /// top-left corner.
    /// </summary>
    protected virtual void setNavElement( SimpleGUIElement elem )
    {
        currentNavElem = elem;
        
        if( currentNavElem is SimpleButton && controlNavPress == true )
        {
            SimpleButton b = (SimpleButton)currentNavElem;
            b.simulatePress();
        }        
        else if( quadHilight != null )
        {
            quadHilight.tag = this.gameObject.tag;
            
            elemHilighted = elem;
          
            if( elem.anchorPoint == AnchorPoint.CENTER)
            {
                quadHilight.setPositionScreenAbsolute(new Vector2( currentNavElem.r.getCenter().x, currentNavElem.r.getCenter().y ) );
            }
            else {
                
                quadHilight.setPositionScreenAbsolute(new Vector2( currentNavElem.r.getLowerLeft().x, currentNavElem.r.getUpperLeft().y ) );
            }
        }
    }
    
    /// <summary>
    /// First auto-layout child that is not the highlight quad, or null when there is none.
    /// </summary>
    protected virtual SimpleGUIElement getDefaultNavElement()
    {
        for( int i=0; i<listChildren.Count; i++)
        {
            if( listChildren[i] == quadHilight )
                continue;
            
            if( listChildren[i].useAutoLayout == false )
                continue;
                            
            return listChildren[i];
        }
        
        return null;
    }
    
    /// <summary>
    /// Presses the selection only when it is a SimpleButton; anything else is ignored.
    /// </summary>
    public void simulatePressSelection()
    {
        SimpleGUIElement g = this.getSelection();
        
        if( g != null && g is SimpleButton)
        {
            SimpleButton b = (SimpleButton)g;
            b.simulatePress();
        }
    }
    
    public void simulatePressNav()
    {
        SimpleGUIElement g = currentNavElem;
        
        if( g != null && g is SimpleButton)
        {
            SimpleButton b = (SimpleButton)g;
            b.simulatePress();
        }
    }
    
    public SimpleGUIElement getCurrentNavElement()
    {
        return currentNavElem;
    }
    
    /// <summary>
    /// With no selection the index is -1, so the first child becomes selected; at the last child
    /// the selection passes to containerNext's first child instead.
    /// </summary>
    protected void nextSelection()
    {
        int i = getSelectionIndex();
        int count = getSelectionCount();

        print( "nextSelection: index: " + i + " count: " + count);
        
        if( i < count-1)
        {
            setSelection( i+1 );
            
            if( setActiveChildAutoSelect == true )
            {
                this.setActiveChild( getSelection(), false );
            }
            
            ensureSelectionVisible();
        }
        else{
            if( containerNext != null )
            {
                clearSelection();
                containerNext.setSelection( 0 );
            }
        }
        
        // After a hand-off to containerNext this container's selection is cleared, so the
        // automatic press finds nothing to press here.
        if( controlAutoBtnPress == true )
        {
            this.simulatePressSelection();
        }

    }
    
    /// <summary>
    /// Moves up one child; at the first child or with no selection it hands selection to the first
    /// child of containerPrev, if set.
    /// </summary>
    protected void prevSelection()
    {
        int i = getSelectionIndex();
        
        if( i > 0)
        {
            setSelection( i - 1 );

            if( setActiveChildAutoSelect == true )
            {
                this.setActiveChild( getSelection(), false );
            }
            ensureSelectionVisible();         
        }
        else{
            if( containerPrev != null )
            {
                clearSelection();
                containerPrev.setSelection( 0 );
            }
        }

        if( controlAutoBtnPress == true )
        {
            this.simulatePressSelection();
        }
    }
    
    /// <summary>
    /// Selects the child at the given column and row; an empty cell leaves the selection unchanged.
    /// </summary>
    protected void setGridSelection( int x, int y )
    {
            SimpleGUIElement g = getGridElement( x, y);
            
            if( g != null )
            {
                setSelection( g );
                
                if( setActiveChildAutoSelect == true )
                {
                    setActiveChild( getSelection(), false );
                }
                
                ensureSelectionVisible();
            }            
    }
    
    /// <summary>
    /// Jumps the container directly (no easing) so the selection sits inside the scroll range; the
    /// vertical case needs a Renderer in the selection's children to read its height.
    /// </summary>
    protected void ensureSelectionVisible()
    {
		if( scrollable == true )
		{
			if( layoutMode == LayoutMode.VERTICAL )
			{
				destPos = new Vector3( base.transform.position.x, layoutStartY - getSelection().transform.localPosition.y - getSelection().GetComponentInChildren<Renderer>().bounds.size.y, base.transform.position.z );
			}
			else
			{
				destPos = new Vector3( layoutStartX - getSelection().transform.localPosition.x, base.transform.position.y, base.transform.position.z );
			}			
			destPos = clampScrollPos( destPos );
			myTransform.position = destPos;
		}
    }
    
    //Touching
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        // Stores the grab offset so the content keeps its position relative to the finger; destPos
        // then equals the current position on the scroll axis.
        posActivated = pos;
		
		if( scrollable == true )
		{
			grabbed = true;
			grabPosOffset = getWorldPointAnchor( pos ) - myTransform.position;
			destPos = getWorldPointAnchor( pos ) - grabPosOffset;
			targetScrollPos = myTransform.position;
		}
        
        return true;
    }


    /// <summary>
    /// Follows the finger toward the clamped target with the same delta time times 7 latency used
    /// for axis scrolling.
    /// </summary>
    public override bool processActiveContinued( Vector2 pos, Vector2 posDelta, int fingerId)
    {
		if( scrollable == true )
		{
			destPos = getWorldPointAnchor( pos ) - grabPosOffset;
			
			destPos = clampScrollPos( destPos );
		
			//-- follow the finger with some latency
			myTransform.position = Vector3.Lerp( myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 7f );
		}

        return true;
    }
    
    
    
    /// <summary>
    /// Ends the grab and lets scrollContainer ease to the last target.
    /// </summary>
    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        if( scrollable == true )
		{
			//-- ease out of controlable 
			grabbed = false;
			this.StartCoroutine( scrollContainer() );
		}
        
        
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId)
    {
        posReleased = pos;
        
        // A release farther than 5% of screen height from the start counts as a scroll; at 1080
        // pixels high that is 54 pixels.
        if( Vector2.Distance( posActivated, posReleased) > Screen.height * 0.05f )
        {
            if( resetSelectionOnScroll == true )
            {               
                this.setSelection(-1);          
            }
        }
          
		if( scrollable == true )
		{
			//-- ease out of controlable 
			grabbed = false;
			this.StartCoroutine( scrollContainer() );
		}
        
        return true;
    }
    
    public override bool processSingleTap(Vector2 pos, int fingerId)
    {
        if( enableSelection == true )
		{
            processSelect( pos );
		}

        return true;
    }
    
    /// <summary>
    /// Finds the first auto-layout child whose freshly computed rect contains the tap and selects
    /// it by its auto-layout index.
    /// </summary>
    protected virtual void processSelect(Vector2 pos)
    {
        Debug.Log("processSelect: " + gameObject.name + " pos: " + pos );
        int i = 0;

 
        foreach( SimpleGUIElement g in listChildren)
        {
            if( g.useAutoLayout == false )
                continue;

            g.calcScreenRect();
            
            if( g.r.Contains( pos ) == true )
            {
                // A repeat tap on the selection deselects it only with deselectOnSameSelection;
                // otherwise it selects it again, which reruns effects and the sound.
                if( this.getSelection() == g )
                {
                    if( deselectOnSameSelection == true )
                        setSelection( -1 );
                    else
                        setSelection( i );
                }
                else{
                    setSelection( i );
                }
                
                return;
            }
            
			i ++;
        }
        
        print( "no selection found: " + gameObject.name);
        //nothing selected
        if( resetSelectionOnFail == true )
        {
            setSelection( -1 );
        }
    }
	
	/// <summary>
	/// Eases the transform toward destPos by delta time times 3 per frame (about 5% at 60 fps)
	/// until within 0.01 units or until a new grab starts.
	/// </summary>
	protected virtual IEnumerator scrollContainer()
	{
		
		bool done = false;
		
		while( !done )
		{
		    if( grabbed == true )
		    {
		        done = true;
		    }
		    else if( Vector3.Distance( myTransform.position, destPos ) < 0.01f )
			{
				done = true;
			}
			else
			{
				myTransform.position = Vector3.Lerp( myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 3f );
			}

			yield return null;
		}
    }
    
    /// <summary>
    /// Offset-based scroller: wheel input feeds target within the scroll bounds and position chases
    /// target with a speed proportional to the remaining distance.
    /// </summary>
    protected virtual IEnumerator scrollContainerOld()
    {
        scrollDone = false;
        scrollY = 0f;
        timer = 0f;
        scrollX = 0f;

        while( scrollDone == false )
        {
            //-- if no button down, count
            timer += SimpleGUI.instance.timeDeltaReal;
            
            if( layoutMode == LayoutMode.VERTICAL )
            {
                input = scrollY;
                scrollY = 0f;
                
                translationVector = Vector3.up;                
            }
            else if( layoutMode == LayoutMode.HORIZONTAL )
            {
                input = scrollX;
                scrollX = 0f;

                translationVector = Vector3.right;
            }
            
            if( scrollWheelAcceleration == true )
            {
                if( input != 0f )
                {
                    // Faster wheel turns give bigger steps: input 1 after 0.1 s with speed 0.4
                    // adds 1/(0.1*300)*0.4, about 0.013, within the maxAcceleration limit.
                    target += Mathf.Clamp( ( input / ( timer * 300f ) ) * speed, maxAcceleration * -1f, maxAcceleration );    
                    timer = 0f;
                }            
            }
            else {
                target += Mathf.Clamp( input * speed, maxAcceleration * -1f, maxAcceleration );    
            }
            
            //-- adjust for bounds
            if( layoutMode == LayoutMode.VERTICAL )
            {
                if( target > maxY )
                {
                    target = maxY;                         
                }
                else if( target < 0f )
                {
                    target = 0f;
                }
            }
            else if( layoutMode == LayoutMode.HORIZONTAL )
            {
                if( target > maxX )
                {
                    target = maxX;                         
                }
                else if( target < -layoutSizeX )
                {
                    target = -layoutSizeX;
                }
            }
                        

            falloff = Mathf.Abs( position - target );
            
            // Step size is distance times followSpeed times delta time, so movement slows as
            // position nears target.
            translation = SimpleGUI.instance.timeDeltaReal * falloff * followSpeed;
            
            // The 0.001 dead zone stops oscillation; inside it the loop ends once the container is
            // neither grabbed nor enabled.
            if( position + 0.001f < target )
            {
                myTransform.Translate( translationVector * translation);    
                position += translation;
            }
            else if( position - 0.001f > target )
            {
                myTransform.Translate( translationVector * translation * -1f);  
                position -= translation;
            }
            else if( grabbed == false )
            {
                scrollDone = true;
            }
            else if( isEnabled == false )
            {
                scrollDone = true;
            }
            
            yield return null;
        }
    }
}
