/*
 * Runs a screen-space GUI layer for a Unity scene. It gives each of several consecutive render
 * layers its own orthographic camera, keeps registries of GUI elements, and routes touch, mouse,
 * key and controller input to them. Elements are queued by addElement and moved into the
 * registries at the start of LateUpdate, and events stay blocked until the fourth frame. After
 * that, InputHandler.onUpdate calls back into ProcessTouch, processMouseAndKey, processController
 * and processTouchButtonSpecial. Those callbacks scan the event lists highest layer first, so the
 * first enabled element in bounds captures a finger or the mouse until release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/SimpleGUI")]
public class SimpleGUI : MonoBehaviour {

    /// <summary>
    /// Set once in Awake from Camera.main.aspect and shared statically with any code that reads it.
    /// </summary>
    public static ScreenAspect aspect;

    /// <summary>
    /// Orthographic size given to every GUI layer camera in createLayerCam.
    /// </summary>
    public static float ORTHO_SIZE = 5;
    /// <summary>
    /// Size of the per-finger arrays; a fingerId passed to ProcessTouch must be below this value,
    /// because it indexes uiTouchElem directly.
    /// </summary>
    public static int MAX_TOUCHES = 24;

    /// <summary>
    /// Prefix for the camera GameObjects; the layer number is appended, giving names such as
    /// "SimpleGUICamera28".
    /// </summary>
    public static string GAME_OBJECT_GUI_CAMERA = "SimpleGUICamera";
	
	public enum ScreenAspect{ Aspect3x2, Aspect4x3, Aspect16x10, Aspect16x9 };

    public static SimpleGUI instance;

    /// <summary>
    /// First render layer used for GUI; with numGuiLayers = 4 the GUI occupies layers 28 through
    /// 31, one camera each.
    /// </summary>
    public int guiBaseLayer = 28;
    public int numGuiLayers = 4;
	
	/// <summary>
	/// Real seconds between LateUpdate calls, measured with realtimeSinceStartup so it keeps
	/// counting while pauseGame sets timeScale to 0.
	/// </summary>
	public float timeDeltaReal;

    public bool destroyOnLoad;
	
	/// <summary>
	/// Counts touch events that an element handled in bounds; InputHandler resets it through
	/// resetEventBoundsCount.
	/// </summary>
	public int evtBoundsCount;
    private float timeLastUpdate;

    public static void cullLayer(Camera cam, int layer)
    {
        // Tests the bit first so the XOR below can only clear it, never set a bit the camera was
        // not already drawing.
        if ((cam.cullingMask & (1 << layer)) != 0)
        {
            cam.cullingMask ^= 1 << (layer & 31);
        }
    }

    public void cullGuiLayers(Camera cam)
    {
        if (cam == null)
        {
            return;
        }
        // Removes every GUI layer from the given camera so the scene camera does not draw GUI
        // objects that the dedicated layer cameras already draw.
        for (int i = 0; i < numGuiLayers; i++)
        {
            int layer = guiBaseLayer + i;
            cullLayer(cam, layer);
        }
    }


    public void resetEventBoundsCount() { evtBoundsCount = 0; }
        
    public enum TextStyle 
    {
        TextStyle1 = 0,
        TextStyle2 = 1,
        TextStyle3 = 2
    };

	/// <summary>
	/// Holds one instantiated text prefab per style; a style whose prefab failed to load has no key
	/// here.
	/// </summary>
	Dictionary<TextStyle, GameObject> dictTextStyle = new Dictionary<TextStyle, GameObject>();
	
    /// <summary>
    /// Camera.main must exist when this runs, because aspect detection reads it before anything
    /// else.
    /// </summary>
    void Awake () 
    {
        frameCount = 0;

        Time.timeScale = 1.0f; 

		// Each ratio is matched within 0.05: 1.333 gives 4x3 and 1.778 gives 16x9, while 1.5 or a
		// wide 2.0 fail all three tests and fall to the last branch.
		if(Mathf.Abs(Camera.main.aspect - 4f/3f) < 0.05f)
		{
			print("Detected: 4x3 aspect ratio");
			aspect = ScreenAspect.Aspect4x3;
		}
		else if(Mathf.Abs(Camera.main.aspect - 16f/9f) < 0.05f)
		{
			print("Detected: 16x9 aspect ratio");
			aspect = ScreenAspect.Aspect16x9;
		}
		else if(Mathf.Abs(Camera.main.aspect - 16f/10f) < 0.05f)
		{
			print("Detected: 16x10 aspect ratio");
			aspect = ScreenAspect.Aspect16x9;
		}
		else
		{
			print("Detected: 3x2 aspect ratio");
			aspect = ScreenAspect.Aspect3x2;
		}

        // Keeps only the height and clears rotation and scale, so the child layer cameras sit at
        // the origin with no inherited rotation or scale.
        transform.position = new Vector3(0, transform.position.y, 0);
        transform.rotation = Quaternion.identity;

        transform.localScale = new Vector3(1, 1, 1);

        loadTextStyles();

        // Must run before the layer cameras exist, so only the main camera loses the GUI layers.
        cullGuiLayers(Camera.main);

        // Index i of this array is the camera for layer guiBaseLayer + i, which is also where
        // setElementLayer puts an element whose guiLayer is i.
        uiLayerCam = new Camera[numGuiLayers];

        for (int i = 0; i < numGuiLayers; i++)
        {
            int layerToDraw = guiBaseLayer + i;
            uiLayerCam[i] = createLayerCam(layerToDraw);
        }
        uiTouchFlag = new bool[MAX_TOUCHES];
        for (int i = 0; i < MAX_TOUCHES; i++)
        {
            uiTouchFlag[i] = false;
        }
		
		// Each entry records the element that captured a finger, indexed by fingerId; null means
		// the finger owns nothing.
		uiTouchElem = new SimpleGUIElement[MAX_TOUCHES];

        listElementsToAdd = new List<SimpleGUIElement>();
        listEventElementsToAdd = new List<SimpleGUIElement>();
        listAllElements = new List<SimpleGUIElement>();
        listEventElements = new List<SimpleGUIElement>();
        listSwipeEventElements = new List<SimpleGUIElement>();
        listEventsElementsEnabled = new List<SimpleGUIElement>();

        // The handler delegates are wired here, so input reaches this class only through
        // InputHandler calling them during onUpdate in LateUpdate.
        InputHandler.init();
        inputHandler = new InputHandler();

        inputHandler.listTouchHandlers.Add(new ProcessTouchHandler(ProcessTouch));
        inputHandler.processControllerHandler = new ProcessControllerHandler(processController);
        inputHandler.processTouchSpecialHandler = new ProcessTouchButtonSpecialHandler(processTouchButtonSpecial);
        inputHandler.processMouseAndKeyHandler = new ProcessMouseAndKeyHandler(processMouseAndKey);
        inputHandler.resetEventBoundsHandler = new ResetEventBoundsCountHandler(resetEventBoundsCount);
        inputHandler.onControllerChangeHandler = new OnControllerChange(onControllerChange);
        timeLastUpdate = Time.time;
		
		// Assigned last, so other scripts see the static instance only after every list and camera
		// above exists.
		instance = this;
    }

    void OnLevelWasLoaded(int level)
    {
        // Resets the baseline so time spent loading the level is not reported as one large
        // timeDeltaReal on the next LateUpdate.
        timeLastUpdate = Time.realtimeSinceStartup;
    }




	void initElements()
	{
        // FindObjectsOfType returns only active objects, so elements on inactive objects are not
        // initialized here.
        SimpleGUIElement[] listElements = FindObjectsOfType(typeof(SimpleGUIElement)) as SimpleGUIElement[];
		print ("SimpleGUI found: " + listElements.Length + " elements to initialize");
		foreach( SimpleGUIElement elem in listElements )
		{
			elem.init();
		}
		// The static callback fires after every found element has run init.
		if( guiInitCallback != null )
		{
			guiInitCallback();
		}
	}
	
	/// <summary>
	/// Static, so it outlives a single SimpleGUI; a later setGuiInitCallback replaces any earlier
	/// one.
	/// </summary>
	static onGuiInitialized guiInitCallback = null;
	
	public static void setGuiInitCallback( onGuiInitialized callback )
	{
		// if the onGuiInitialized function is already set, then this instance of simpleGameMgr
		// will override that.
		guiInitCallback = callback;
	}
	
	// Use this for initialization
	void Start () 
	{
		initElements();
        // With destroyOnLoad false, this keeps the GUI object across scene loads, and the layer
        // cameras go with it because they are its children.
        notifyGuiObject(this.gameObject);

	}

    public void notifyGuiObject(GameObject obj)
    {
        // if destroyOnLoad is false, then by default, top level game objects will not get destroyed
        // mark all the simple gui components not to be destroyed also
        if (!destroyOnLoad)
        {
            // DontDestroyOnLoad applies to this component's own GameObject and its children.
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        }
    }
    /// <summary>
    /// Listeners are notified whenever elements are shown by tag; addListener ignores duplicates.
    /// </summary>
    List<SimpleGUIListener> listeners = new List<SimpleGUIListener>();
    public void addListener(SimpleGUIListener listener)
    {
        if (!listeners.Contains(listener))
        {
            listeners.Add(listener);
        }
    }
    public void removeListener(SimpleGUIListener listener)
    {
        listeners.Remove(listener);
    }
	void OnDisable()
	{
	    print ("onDisable simplegui");
	}
	
	void OnDestroy()
	{
		print ("onDestroy simpleGui"); 
		// The registries are emptied so no element is referenced after this object is gone; the
		// cursor is also released so a destroyed GUI cannot leave it locked.
		listAllElements.Clear();
		listEventElements.Clear();
		listElementsToAdd.Clear();
		listEventElementsToAdd.Clear();
        Screen.lockCursor = false;
    }
    public void unlockCursor()
    {
        // Writes Screen.lockCursor only when its value would change; processMouseAndKey calls
        // these two methods every frame.
        if (Screen.lockCursor == true)
        {
            Screen.lockCursor = false;
        }
    }
    public void lockCursor()
    {
        if (Screen.lockCursor == false)
        {
            Screen.lockCursor = true;
        }
    }

	void loadTextStyles()
	{
		// Loops over the three styles in enum order, 0 to 2, picking the same resolution suffix
		// for each.
		for(TextStyle ts = TextStyle.TextStyle1; ts <= TextStyle.TextStyle3; ts++)
		{
			string resolution = "LowRez";
			// Widths above 1400 choose VeryHighRez, 501 to 1400 choose HighRez, and 500 or less
			// choose LowRez; a width of 1024 loads "Framework/Prefabs/TextStyle2HighRez" for the
			// second style.
			if( Screen.width > 1400 )
			{
				resolution = "VeryHighRez";
			}
            else if (Screen.width > 500 )
            {
                resolution = "HighRez";
            }
			string path = "Framework/Prefabs/" + ts + resolution;
			print ("Loading text prefab: " + path);
			UnityEngine.Object obj = Resources.Load(path);
			if(obj != null)
			{
				GameObject instObj = Instantiate(obj) as GameObject; // the Font needs to be stored locally in order to get used.
				// Dictionary.Add throws on a duplicate key, so this method runs once per
				// SimpleGUI, from Awake.
				dictTextStyle.Add(ts, instObj);
				instObj.transform.parent = this.transform;
				
				TextMesh tm = (TextMesh)instObj.GetComponent(typeof(TextMesh));
				// The copy is kept as a template, so its text is cleared.
				tm.text = string.Empty;
			}
			else
			{
				print("Text prefab not found: " + path);
			}
		}
	}
	
	public GameObject getTextPrefab(TextStyle style)
	{
		// Throws KeyNotFoundException for a style whose prefab was not found in loadTextStyles.
		return dictTextStyle[style];
	}
	private Camera createLayerCam(int layerToDraw)
	{
        GameObject objCam = new GameObject(GAME_OBJECT_GUI_CAMERA + layerToDraw);
        objCam.transform.parent = this.transform;
        objCam.transform.localPosition = Vector3.zero;
        objCam.transform.rotation = Quaternion.identity;
        notifyGuiObject(objCam);
        Camera cam = (Camera)objCam.AddComponent(typeof(Camera));
		// Depth rises with the layer, so layer 31 (depth 63) renders after layer 28 (depth 60) and
		// appears on top. Clearing only depth keeps what earlier cameras drew.
		cam.depth = 32 + layerToDraw;
		cam.clearFlags = CameraClearFlags.Depth;
		
		int layerMask = (1 << layerToDraw);
		// Each camera draws exactly one layer, so an element is drawn only by the camera matching
		// its gameObject.layer.
		cam.cullingMask = layerMask;
		
		cam.orthographic = true;
        cam.orthographicSize = ORTHO_SIZE;

		return cam;
	}

    InputHandler inputHandler = null;
    public InputHandler getInputHandler()
    {
        return inputHandler;
    }
	public Camera getCamera()
	{
		return getCamera(0);
	}
	public Camera getCamera(int index)
	{
		// The index must be 0 to numGuiLayers - 1; index 0 is the lowest GUI layer.
		return uiLayerCam[index];
	}
	
	public void pauseGame()
	{
		// Scaled time stops, but timeDeltaReal and the mouse tap timing use realtimeSinceStartup
		// and keep running.
		Time.timeScale = 0;
	}
	
	public void unpause()
	{
		Time.timeScale = 1;
	}
	
	public void addElementImmediate(SimpleGUIElement elem, bool receiveEvents)
	{
		// Registers at once; addElement instead queues the element until the next LateUpdate.
		doAddElement( elem, receiveEvents );
	}
	
	public void addElement( SimpleGUIElement elem, bool receiveEvents )
	{
		// The actual registration will occur in LATEUpdate
		// The reason for this is the timing on how the components gets 
		// destroyed with respect to the addition/removal of the game component,
		// this could cause the component to be registered after the previous dead SimpleGUI
		// attached to this game object has been destroyed, thus, causing the component not to
		// be registered...
		// in the case where we destroy, we can detect the event to remove the listener by
		// using onDestroy at the appropriate time.
        setElementLayer(elem);
		// The flag picks the queue, so LateUpdate later calls doAddElement with the matching
		// receiveEvents value.
		if( !receiveEvents )
		{
			listElementsToAdd.Add(elem);
		}
		else
		{
			listEventElementsToAdd.Add(elem);
		}
	}

    protected void setElementLayer(SimpleGUIElement elem)
    {
        // A guiLayer of -1 or below leaves the GameObject's layer untouched. Otherwise guiLayer 2
        // with the default base of 28 puts it on layer 30, the layer drawn by uiLayerCam[2].
        if (elem.guiLayer > -1)
        {
            // In controller mode, elements flagged hiddenIfController go to
            // MyGameMgr.LAYER_HIDDEN. processMouseAndKey skips that layer when picking the element
            // a click captures.
            if (InputHandler.hasController == true || InputHandler.inputMode == InputHandler.InputMode.CONTROLLER)
            {
                if (elem.hiddenIfController == true)
                {
                    elem.transform.gameObject.layer = MyGameMgr.LAYER_HIDDEN;
                }
                else
                {
                    elem.transform.gameObject.layer = guiBaseLayer + elem.guiLayer;
                }
            }
            else
            {
                elem.transform.gameObject.layer = guiBaseLayer + elem.guiLayer;
            }
        }

    }
	
	// see addElement for reason...
	protected void doAddElement( SimpleGUIElement elem, bool receiveEvents )
	{
        setElementLayer(elem);
		// Contains checks keep each registry free of duplicates, so registering twice is harmless.
		if( !listAllElements.Contains(elem) )
		{
			listAllElements.Add(elem);
		}
		if( receiveEvents )
		{
			if( !listEventElements.Contains(elem) )
			{
				listEventElements.Add(elem);
			}
			// sort by layer, so that the topmost layer gets input before lower layers...
			// in the future, if we want different sorts, we should implement sorting
			// when frame is complete
			listEventElements.Sort(
				delegate( SimpleGUIElement p1, SimpleGUIElement p2 )
				{
					// Compares the second element's layer to the first, which sorts descending:
					// layers 0, 3, 1 become 3, 1, 0, so input scans reach the top layer first.
					// List.Sort is not stable, so equal layers keep no fixed order.
					return p2.guiLayer.CompareTo(p1.guiLayer);
				}
			);
		}
	}
	/// <summary>
	/// Swipe elements live in their own list, also kept highest layer first. They are consulted in
	/// calcSwipeEvent, processController and processMouseAndKey.
	/// </summary>
	public void addSwipeEventElement( SimpleGUIElement elem )
	{
		if( !listSwipeEventElements.Contains(elem) )
		{
			listSwipeEventElements.Add(elem);
		}
		listSwipeEventElements.Sort(
			delegate( SimpleGUIElement p1, SimpleGUIElement p2 )
			{
				return p2.guiLayer.CompareTo(p1.guiLayer);
			}
		);
	}
	
	/// <summary>
	/// Pending registrations, drained at the start of every LateUpdate.
	/// </summary>
	List<SimpleGUIElement> listElementsToAdd;
    List<SimpleGUIElement> listEventElementsToAdd;


	// element bookkeeping
	List<SimpleGUIElement> listAllElements;
	
	/// <summary>
	/// Elements that receive touch and mouse input, sorted highest guiLayer first by doAddElement.
	/// </summary>
	List<SimpleGUIElement> listEventElements;
	List<SimpleGUIElement> listSwipeEventElements;
	// these are sorted so that highest layer is first, see addElement 
	
	List<SimpleGUIElement> listEventsElementsEnabled;

    /// <summary>
    /// Shared scratch reference reused by saveInputEvent, calcSwipeEvent and the Android tap check;
    /// each of them reloads it from dictInputEvent before use.
    /// </summary>
    List<InputEvent> scratchEventList;
	
    bool[] uiTouchFlag;
    SimpleGUIElement[] uiTouchElem;
	/// <summary>
	/// The element the mouse captured on press, the mouse counterpart of uiTouchElem with id 0.
	/// </summary>
	SimpleGUIElement uiMouseElem;

    Camera[] uiLayerCam;

    Shader guiClipShader;

    /// <summary>
    /// Counts LateUpdate calls and gates the warm-up frames there.
    /// </summary>
    int frameCount;


	
	// Update is called once per frame
	void LateUpdate () 
	{
        // Both deltas use realtimeSinceStartup, independent of timeScale.
        timeDeltaReal = Time.realtimeSinceStartup - timeLastUpdate;
        timeLastUpdate = Time.realtimeSinceStartup;
        frameCount++; 

        // Queued elements are registered every frame, before the warm-up check, so additions made
        // during warm-up are in place when configuGuiElements runs.
        if (listElementsToAdd.Count > 0)
        {
            foreach (SimpleGUIElement elem in listElementsToAdd)
            {
                doAddElement(elem, false);
            }
            listElementsToAdd.Clear();
        }
        if (listEventElementsToAdd.Count > 0)
        {
            foreach (SimpleGUIElement elem in listEventElementsToAdd)
            {
                doAddElement(elem, true);
            }
            listEventElementsToAdd.Clear();
        }
        // Frame 2 applies every registered element's enabled state and warms shaders. Frames 1 and
        // 3 only reset timing, so input processing starts on frame 4.
        if (frameCount == 2)
        {
            timeDeltaReal = 0;
            timeLastUpdate = Time.realtimeSinceStartup;
            // delay configuring these elemenst by 1 frame; this allows all gui elements to get added in the first few frames
            // first frame is after awake, second frame is after start and release setup releases its events,
            configuGuiElements();
            Shader.WarmupAllShaders();
            return;
        }
        else if (frameCount < 4)
        {
            // skip events until after elements have been registered; might not be necessary but should aleviate all issues about error
            // in processing elements before addElements has been completed...
            timeDeltaReal = 0;
            timeLastUpdate = Time.realtimeSinceStartup;
            return;
        }

		inputHandler.onUpdate();
	}

    public void notifyEventConsumed(int fingerId)
    {
        // Passes the finger to InputHandler.consume.
        inputHandler.consume(fingerId);
    }

    protected void notifyListenersShowTag(string guiTag)
    {
        foreach (SimpleGUIListener listener in listeners)
        {
            listener.onShowTag(guiTag);
        }
    }
    private void configuGuiElements()
    {
        // Calls show or hide with the immediate flag, so each element starts in its own isEnabled
        // state.
        foreach (SimpleGUIElement elem in listAllElements)
        {
            if (elem.isEnabled)
            {
                elem.show(true);
            }
            else
            {
                elem.hide(true);
            }
        }
    }


    public void showElementsWithTag(string guiTag)
    {
        showElementsWithTag(guiTag, false);
    }

    public void showElementsWithTag(string guiTag, bool immediate)
    {
        foreach (SimpleGUIElement elem in listAllElements)
        {
            // Only top-level elements, with no parent, are shown, and only if currently disabled.
            // Listeners are told about the tag even when nothing matched.
            if (elem.getParent() == null)
            {
                if (elem.tag == guiTag)
                {
                    if (!elem.isEnabled)
                    {
                        elem.show(immediate);
                    }
                }
            }
        }
        notifyListenersShowTag(guiTag);
    }

    public void hideElementsWithTag(string guiTag)
    {
        foreach (SimpleGUIElement elem in listAllElements)
        {
            // Unlike showElementsWithTag, this checks no parent, always hides non-immediately, and
            // notifies no listeners.
            if (elem.tag == guiTag)
            {
                if (elem.isEnabled)
                {
                    elem.hide(false);
                }
            }
        }
    }

    public void hideAllElements()
    {
        hideAllElements(false);
    }
    
    public void hideAllElements(bool immediate)
    {
        foreach (SimpleGUIElement elem in listAllElements)
        {
            if (elem.isEnabled)
            {
                elem.hide(immediate);
            }
        }
    }

    public void showOnlyElementsWithTags(string tag1, string tag2)
    {
        List<string> tags = new List<string>();
        tags.Add(tag1);
        tags.Add(tag2);
        showOnlyElementsWithTags(tags);
    }
    /// <summary>
    /// Top-level elements whose tag is in the list are shown and every other top-level element is
    /// hidden. Listeners then hear each tag in the list once per entry, so a repeated tag is
    /// announced twice.
    /// </summary>
    public void showOnlyElementsWithTags(List<string> tags)
    {
        foreach (SimpleGUIElement elem in listAllElements)
        {
            if (elem.getParent() == null)
            {
                if (tags.Contains(elem.tag))
                {
                    if (!elem.isEnabled)
                    {
                        elem.show(false);
                    }
                }
                else
                {
                    if (elem.isEnabled)
                    {
                        elem.hide(false);
                    }
                }
            }
        }
        foreach (string guiTag in tags)
        {
            notifyListenersShowTag(guiTag);
        }
    }

    public void showOnlyElementsWithTag(string guiTag)
    {
        showOnlyElementsWithTag( guiTag, false );
    }
    
    public void showOnlyElementsWithTag(string guiTag, bool immediate)
    {

        // Same show and hide split as the list version, for a single tag, with a choice of
        // immediate.
        foreach (SimpleGUIElement elem in listAllElements)
        {
            if (elem.getParent() == null)
            {
                if (elem.tag == guiTag)
                {
                    if (!elem.isEnabled)
                    {
                        elem.show(immediate);
                    }
                }
                else
                {
                    if (elem.isEnabled)
                    {
                        elem.hide(immediate);
                    }
                }
            }
        }
        notifyListenersShowTag(guiTag);
    }
    public void showOnlyElements(List<SimpleGUIElement> listElements)
    {
        // Covers every registered element regardless of parent; anything not in listElements and
        // enabled is hidden.
        foreach (SimpleGUIElement elem in listAllElements)
        {
            if (listElements.Contains(elem))
            {
                if (!elem.isEnabled)
                {
                    elem.show(false);
                }
            }
            else
            {
                if (elem.isEnabled)
                {
                    elem.hide(false);
                }
            }

        }
    }

    public void showElements(SimpleGUIElement[] elements)
    {
        // Only elements whose state would change are touched; the array is not checked against the
        // registries.
        for (int i = 0; i < elements.Length; i++)
        {
            if (!elements[i].isEnabled)
            {
                elements[i].show(false);
            }
        }
    }
    public void hideElements(SimpleGUIElement[] elements)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i].isEnabled)
            {
                elements[i].hide(false);
            }
        }
    }

    protected bool isModal = false;
    public bool isModalState()
    {
        return isModal;
    }
    /// <summary>
    /// Copies the given elements, so later changes to the caller's list have no effect. While
    /// isModal is set, only these elements receive touch, click, back, controller and per-element
    /// mouse input.
    /// </summary>
    public void setModalElements(List<SimpleGUIElement> list)
    {
        listElementsModal.Clear();
        foreach (SimpleGUIElement elem in list)
        {
            listElementsModal.Add(elem);
        }
        isModal = true;
    }
    public bool isModalElement(SimpleGUIElement elem)
    {
        if (listElementsModal.Contains(elem))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void clearModal()
    {
        isModal = false;
        listElementsModal.Clear();

    }
    protected List<SimpleGUIElement> listElementsModal = new List<SimpleGUIElement>();
    /// <summary>
    /// Began, Ended and Canceled phases are recorded first, so calcSwipeEvent always finds an entry
    /// for this finger when an Ended or Canceled touch reaches it.
    /// </summary>
    public void ProcessTouch(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta)
    {
        if (phase == TouchPhase.Began || phase == TouchPhase.Canceled || phase == TouchPhase.Ended)
        {
            saveInputEvent(fingerId, pos, phase);
        }
        if (phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
        {

            // A free finger is offered to enabled elements, highest layer first, skipping
            // non-modal ones while modal. The first element in bounds captures it, runs its
            // activated effect and handler, and the call returns.
            if (uiTouchElem[fingerId] == null)
            {
                foreach (SimpleGUIElement elem in listEventElements)
                {
                    if (elem.isEnabled)
                    {
                        if (isModal && !listElementsModal.Contains(elem))
                        {
                            continue;
                        }
                        if (elem.isInBounds(pos, fingerId))
                        {
                            uiTouchElem[fingerId] = elem;
                            if (elem.effectActivated != null)
                            {
                                elem.effectActivated.execute(elem);
                            }
                            elem.processActivated(pos, fingerId);
							evtBoundsCount++;
                            return;
                        }
                    }
                }
            }
            else if (uiTouchElem[fingerId].isInBounds(pos, fingerId))
            {
                uiTouchElem[fingerId].processActiveContinued(pos, posDelta, fingerId);
				evtBoundsCount++;
            }
            else 
            {
                // Leaving bounds deactivates and frees the finger. This call does not pick a new
                // element; a later Moved or Stationary event can capture one.
                if (uiTouchElem[fingerId].effectDeactivated != null)
                {
                    uiTouchElem[fingerId].effectDeactivated.execute(uiTouchElem[fingerId]);
                }
                uiTouchElem[fingerId].processDeactivated(pos, fingerId);
                uiTouchElem[fingerId] = null;
            }
        }
        else if (phase == TouchPhase.Canceled || phase == TouchPhase.Ended)
        {
            // check for swipe event here and call this first instead of deactivating
            if (calcSwipeEvent(fingerId))
            {
                // set all state to inactive.
                if (uiTouchElem[fingerId] != null)
                {
                    if (uiTouchElem[fingerId].effectDeactivated != null)
                    {
                        uiTouchElem[fingerId].effectDeactivated.execute( uiTouchElem[fingerId] );
                    }
                    uiTouchElem[fingerId].processDeactivated(pos, fingerId);
                    uiTouchElem[fingerId] = null;
                }
            }
            else if (uiTouchElem[fingerId] != null)
            {
                // Release counts only if the finger ends inside the element it captured:
                // deactivated, then released, then possibly a tap. Ending outside gives
                // deactivation only.
                if (uiTouchElem[fingerId].isInBounds(pos, fingerId))
                {
                    if (uiTouchElem[fingerId].effectDeactivated != null)
                    {
                        uiTouchElem[fingerId].effectDeactivated.execute(
                            uiTouchElem[fingerId]
                            );
                    }
                    uiTouchElem[fingerId].processDeactivated(pos, fingerId);
                    if (uiTouchElem[fingerId].effectReleased != null)
                    {
                        uiTouchElem[fingerId].effectReleased.execute(
                            uiTouchElem[fingerId]
                            );
                    }
                    uiTouchElem[fingerId].processReleased(pos, fingerId);
                    if (tapCount == 1)
                    {
						// On Android a single tap also needs a recorded Began for this finger with
						// Time.time minus its time under DOUBLE_TAP_INTERVAL. For example, a touch
						// that began at 10.00 and ended at 10.20 taps, and one ending at 10.40
						// does not.
						if( Application.platform == RuntimePlatform.Android )
						{
							if( dictInputEvent.TryGetValue(fingerId, out scratchEventList) )
							{
								foreach( InputEvent ev in scratchEventList)
								{
									if( ev.phase == TouchPhase.Began && (Time.time - ev.time) < DOUBLE_TAP_INTERVAL )
									{
										uiTouchElem[fingerId].processSingleTap(pos, fingerId);
										break;
									}
								}
							}
						}
						else
						{							
	                        uiTouchElem[fingerId].processSingleTap(pos, fingerId);	                        
						}
                    }
                    else if (tapCount == 2)
                    {
                        uiTouchElem[fingerId].processDoubleTap(pos, fingerId);
                    }
					evtBoundsCount++;

                }
                else
                {
                    if (uiTouchElem[fingerId].effectDeactivated != null)
                    {
                        uiTouchElem[fingerId].effectDeactivated.execute(uiTouchElem[fingerId]);
                    }
                    uiTouchElem[fingerId].processDeactivated(pos, fingerId);

                }
                // The finger is freed in both branches, so its next Began starts a fresh search.
                uiTouchElem[fingerId] = null;

            }
        }
    }
    const float DOUBLE_TAP_INTERVAL = .25f;
    /// <summary>
    /// Per finger, newest event first, because saveInputEvent inserts at index 0.
    /// </summary>
    protected Dictionary<int, List<InputEvent>> dictInputEvent = new Dictionary<int, List<InputEvent>>();
    protected void saveInputEvent(int fingerId, Vector2 pos, TouchPhase phase)
    {
        if (!dictInputEvent.TryGetValue(fingerId, out scratchEventList))
        {
            scratchEventList = new List<InputEvent>();
            dictInputEvent.Add(fingerId, scratchEventList);
        }
        // Only Began, Ended and Canceled are stored, so Moved samples never come between a Began
        // and the following end.
        scratchEventList.Insert(0, new InputEvent(pos,phase) );
    }
    /**
     * return true if this was determined to be a swipe event. 
     */
    protected bool calcSwipeEvent(int fingerId)
    {
        scratchEventList = dictInputEvent[fingerId];
        // Removes events more than 2 seconds old, measured from Time.time, before inspecting the
        // list.
        scratchEventList.RemoveAll(isOldEvent);
        // Index 0 is the end just recorded and index 1 the event before it. A Began there means a
        // press and release within 2 seconds, swiping from the Began position to the end position.
        if (scratchEventList.Count >= 2 && scratchEventList[1].phase == TouchPhase.Began)
        {
            foreach (SimpleGUIElement elem in listSwipeEventElements)
            {
                if (elem.isEnabled)
                {
                    // Elements are offered the swipe highest layer first, and the first that
                    // accepts it ends the search. Swipe elements are not filtered by modal state
                    // here.
                    if (elem.processSwipe(scratchEventList[1].pos, scratchEventList[0].pos))
                    {
                        return true;
                    };
                }
            }
        }

        return false;
    }
    private static bool isOldEvent(InputEvent e)
    {
        if (e.time < (Time.time - 2))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void processTouchButtonSpecial()
    {
        // Escape stands in for the Back button in the editor and on Android.
        if (Application.isEditor || Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                foreach (SimpleGUIElement elem in listEventElements)
                {
                    if (elem.isEnabled)
                    {
                        if (isModal && !listElementsModal.Contains(elem))
                        {
                            continue;
                        }
                        // Offered highest layer first; the first element returning true consumes
                        // Back and the rest are skipped.
                        if (elem.processTouchButtonSpecial(InputHandler.TouchButtonSpecial.Back) == true)
                        {
                            break;
                        }

                    }
                }
            }
        }
    }

    public void processController()
    {
        // Unlike touch, every enabled, modal-eligible element in both lists gets the controller
        // call; none can stop the others.
        foreach (SimpleGUIElement elem in listEventElements)
        {
            if (elem.isEnabled)
            {
                if (isModal && !listElementsModal.Contains(elem))
                {
                    continue;
                }
                elem.processController();
            }
        }
        foreach (SimpleGUIElement elem in listSwipeEventElements)
        {
            if (elem.isEnabled)
            {
                if (isModal && !listElementsModal.Contains(elem))
                {
                    continue;
                }
                elem.processController();
            }
        }
    }


	protected Vector2 pos = Vector2.zero;
	protected Vector2 posDelta = Vector2.zero;
	protected Vector2 lastMousePos = Vector2.zero;
	protected float timeMouseActivate;
	protected int inBoundsCount;
	protected SimpleGUIElement elemMouseOver;


    /// <summary>
    /// Subtraction comparers: for layers 2 and 5, reverseSortLayer returns 3, putting 5 first;
    /// sortLayer orders the other way.
    /// </summary>
    protected static Comparison<SimpleGUIElement> reverseSortLayer = delegate(SimpleGUIElement a, SimpleGUIElement b)
    {
        return b.guiLayer - a.guiLayer;
    };
    protected static Comparison<SimpleGUIElement> sortLayer = delegate(SimpleGUIElement a, SimpleGUIElement b)
    {
        return a.guiLayer - b.guiLayer;
    };

    public void processMouseAndKey()
    {
        // The cursor is freed while paused, in a cut scene, outside PLAY or after the player dies,
        // and locked otherwise. This needs MyGameMgr's instance and GameActorPlayer.instance to
        // exist.
        if (MyGameMgr.getInstance().isGamePaused() || CutScene.cutSceneIsRunning || MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY ||
            GameActorPlayer.instance.isDead())
        {
            unlockCursor();
        }
        else
        {
            lockCursor();
        }

        pos = Input.mousePosition;
        // posDelta is movement since the previous call in screen pixels, the mouse counterpart of
        // a touch position delta.
        posDelta = pos - lastMousePos;
        lastMousePos = pos;
		
		listEventsElementsEnabled.Clear();
		
		foreach(SimpleGUIElement elem in listEventElements)
        {
            if (elem.isEnabled)
            {
				listEventsElementsEnabled.Add(elem);
            }
        }

        // On a fresh press with nothing captured, the highest-layer enabled element in bounds
        // captures the mouse with id 0. Elements on LAYER_HIDDEN and non-modal ones are skipped,
        // and the early return skips the rest of this call for that frame.
        if (Input.GetMouseButtonDown(0))
        {
			if (uiMouseElem == null)
			{            
                foreach (SimpleGUIElement elem in listEventsElementsEnabled)
                {
                    if (elem.gameObject.layer == MyGameMgr.LAYER_HIDDEN)
                    {
                        continue;
                    }

                    if (isModal && !listElementsModal.Contains(elem))
                    {
                        continue;
                    }

                    if (elem.isInBounds(pos, 0))
                    {
                        uiMouseElem = elem;
                        if (elem.effectActivated != null)
                        {
                            elem.effectActivated.execute(elem);
                        }
                        elem.processActivated(pos, 0);
                        timeMouseActivate = Time.realtimeSinceStartup;
						return;
                    }
                }
            }
        }

        if (Input.GetMouseButton(0))
        {
            // While held, a captured element keeps getting continued events until the pointer
            // leaves it; then it is deactivated and freed.
            if (uiMouseElem != null)
            {
                if (uiMouseElem.isInBounds(pos, 0))
                {
                    uiMouseElem.processActiveContinued(pos, posDelta, 0);
                }
                else
                {
                    if (uiMouseElem.effectDeactivated != null)
                    {
                        uiMouseElem.effectDeactivated.execute(uiMouseElem);
                    }
                    uiMouseElem.processDeactivated(pos, 0);
                    uiMouseElem = null;
                }
            }
        }
        else
        {
			// With the button up, any in-bounds element that is not the current hover target fires
			// its enter effect, fires the leave effect on the previous target, and becomes the
			// target.
			foreach(SimpleGUIElement elem in listEventsElementsEnabled)
            {
                if (isModal && !listElementsModal.Contains(elem))
                {
                    continue;
                }

                if (elem.isInBounds(pos, 0) && elemMouseOver != elem)
                {
                    if (elem.effectMouseEnter != null)
                    {
                        elem.effectMouseEnter.execute(elem);
                    }
                    if (elemMouseOver != null)
                    {
                        if (elemMouseOver.effectMouseLeave != null)
                        {
                            elemMouseOver.effectMouseLeave.execute(elemMouseOver);
                        }
                    }
                    elemMouseOver = elem;
                }
            }
        }
        // The hover target is dropped, with its leave effect, once the pointer is outside it.
        if (elemMouseOver != null)
        {
            if (elemMouseOver.isInBounds(pos, 0) == false)
            {
                if (elemMouseOver.effectMouseLeave != null)
                {
                    elemMouseOver.effectMouseLeave.execute(elemMouseOver);
                }
                elemMouseOver = null;
            }
        }

        // Release mirrors the touch path: inside the captured element gives deactivate, release
        // and, if the press lasted under 0.3 seconds, a single tap. A press at 5.0 released at 5.2
        // taps.
        if (Input.GetMouseButtonUp(0))
        {
            if (uiMouseElem != null)
            {
                if (uiMouseElem.isInBounds(pos, 0))
                {
                    if (uiMouseElem.effectDeactivated != null)
                    {
                        uiMouseElem.effectDeactivated.execute(uiMouseElem);
                    }
                    uiMouseElem.processDeactivated(pos, 0);
                    if (uiMouseElem.effectReleased != null)
                    {
                        uiMouseElem.effectReleased.execute(uiMouseElem);
                    }
                    uiMouseElem.processReleased(pos, 0);
                    if ((Time.realtimeSinceStartup - timeMouseActivate) < 0.3f)
                    {
                        uiMouseElem.processSingleTap(pos, 0);
                    }
                }
                else
                {
                    if (uiMouseElem.effectDeactivated != null)
                    {
                        uiMouseElem.effectDeactivated.execute(uiMouseElem);
                    }
                    uiMouseElem.processDeactivated(pos, 0);
                }
                uiMouseElem = null;
            }
        }
		// After pointer handling, every enabled, modal-eligible event element and swipe element
		// gets its own mouse and key call.
		foreach(SimpleGUIElement elem in listEventsElementsEnabled)
        {
            if (isModal && !listElementsModal.Contains(elem))
            {
                continue;
            }
            elem.processMouseAndKey();
        }
		foreach(SimpleGUIElement elem in listSwipeEventElements)
        {

            if (elem.isEnabled)
            {
                if (isModal && !listElementsModal.Contains(elem))
                {
                    continue;
                }
                elem.processMouseAndKey();
            }
        }

    }


    public void onControllerChange(InputHandler.InputControllerLevel controllerLevel)
    {
        // Recomputes every registered element's layer from InputHandler's static controller state,
        // moving hiddenIfController elements on or off LAYER_HIDDEN.
        foreach (SimpleGUIElement elem in listAllElements)
        {
            setElementLayer(elem);
        }
    }
}
