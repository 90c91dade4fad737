/*
 * Streams a scene additively when a tracked transform comes near this object's collider, then
 * shows or hides the loaded objects by moving them between the world and hidden layers. Awake and
 * Start do nothing unless GameMgr.instance exists. Start picks the tracked transform, and initNode
 * either adopts a root already in the scene and activates it at once, or marks the node UNLOADED
 * for streaming. The updateState coroutine then polls every few seconds and moves the node through
 * NodeState. Nodes share the static timeNextStreamLoad, so loads across all nodes begin at least
 * five seconds apart. Activation and unloading each run in their own coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NodeStream : MonoBehaviour
{
    public LayerMask layersToAssign = -1;
    /// <summary>
    /// Margin added beyond each face of the collider bounds to form the activation box; the load
    /// box uses this times loadDistanceFactor.
    /// </summary>
    public float distActivate = 100f;
    public string nodeStreamPrefix = "NodeStream";
    public Transform tNodeWake;
    /// <summary>
    /// Set by updateNodeBounds; with the defaults it is 1.2 * 100 = 120.
    /// </summary>
    protected float distLoad;
    protected bool fadeIn;
    /// <summary>
    /// True only when the root was absent at init and streaming is allowed; only such nodes are
    /// ever unloaded by updateState.
    /// </summary>
    protected bool isStreamed;
    protected GameObject objStreamRoot;
    protected Bounds boundsLoad;
    protected Bounds boundsActivate;
    protected Shader fadeShader;
    /// <summary>
    /// Every transform under the stream root, the root included. It is filled on load or on the
    /// first activation and cleared on unload.
    /// </summary>
    protected List<Transform> listNodeTransforms = new List<Transform>();
    protected Transform myTransform;
    protected float myInterval;
    public NodeState nodeState;

    // Level gets streamed when the player gets within this distance

    public static float loadDistanceFactor = 1.2f;
    /// <summary>
    /// When true, a root missing at init puts the node in ERROR instead of making it a streaming
    /// candidate.
    /// </summary>
    public static bool neverStreamScenes = false;
    /// <summary>
    /// Shared by all instances. A node waiting to load holds until Time.time passes this value,
    /// then pushes it five seconds ahead.
    /// </summary>
    public static float timeNextStreamLoad = 0;

    /// <summary>
    /// Normal path is UNLOADED, LOADING, LOADED, ACTIVATING, then ACTIVE and INACTIVE in turn, then
    /// UNLOADING and back to UNLOADED. updateState has no branch for ERROR, UNKNOWN, LOADING,
    /// ACTIVATING or UNLOADING, so it leaves those states alone.
    /// </summary>
    public enum NodeState
    {
        UNKNOWN=0,
		ERROR,
		UNLOADED,
        LOADING,
		LOADED,
		ACTIVATING,
		ACTIVE,
		INACTIVE,
		UNLOADING
    }

	void Awake() 
	{
        // Returning here leaves the node in its default state, and Start returns too, so no
        // polling ever starts.
        if (GameMgr.instance == null)
        {
            return;
        }

        // This is a global setting, written by every instance; Low gives asynchronous loads less
        // time per frame.
        Application.backgroundLoadingPriority = ThreadPriority.Low;

		nodeState = NodeState.UNKNOWN;
		myTransform = transform;
        // Each node polls every 2 to 3 seconds, so the checks of different nodes fall at different
        // times.
        myInterval = 2.0f + Random.Range(0f, 1f);
        // doActivateWithFade compares renderers' shaders against this one; since fadeIn starts
        // false, activateNode takes the no-fade path.
        fadeShader = Shader.Find("UnlitVertexAlpha");
        fadeIn = false;
	}
	
	// Use this for initialization
	void Start() 
	{
        if (GameMgr.instance == null)
        {
            return;
        }

        if (tNodeWake == null)
        {
            // Requires GameActorPlayer.instance to be set by the time Start runs.
            tNodeWake = GameActorPlayer.instance.myTransform;
        }

		initNode();

		// initNode runs first so the coroutine starts from a known state.
		StartCoroutine(updateState());
	}

	protected void initNode() 
	{
		// Bounds come from this object's Collider, so the component needs one.
		updateNodeBounds();

		objStreamRoot = getNodeStreamRoot();

		if(objStreamRoot==null)
		{
            nodeState = NodeState.UNLOADED;
            if (neverStreamScenes)
            {
                nodeState = NodeState.ERROR;
                print("NodeStream Error on node: " + gameObject.name);
            }
            else
            {
                isStreamed = true;
            }
		}
		else
		{
			isStreamed = false;
            // An adopted root is switched to the world layer and made ACTIVE right away. Since
            // isStreamed is false, it is never unloaded.
            activateNode(true);
		}
	}

	public void updateNodeBounds()
	{
        distLoad = loadDistanceFactor * distActivate;

		// Each axis of the load box is widened by distLoad on both sides, around the collider's
		// center.
		Vector3 sizeLoad = new Vector3(getSizeForDim(GetComponent<Collider>().bounds.size.x, distLoad),
		                               getSizeForDim(GetComponent<Collider>().bounds.size.y, distLoad),
		                               getSizeForDim(GetComponent<Collider>().bounds.size.z, distLoad));		
		boundsLoad = new Bounds(GetComponent<Collider>().bounds.center, sizeLoad);
		
		Vector3 sizeActivate = new Vector3(getSizeForDim(GetComponent<Collider>().bounds.size.x, distActivate),
		                                   getSizeForDim(GetComponent<Collider>().bounds.size.y, distActivate),
		                                   getSizeForDim(GetComponent<Collider>().bounds.size.z, distActivate));		
		boundsActivate = new Bounds(GetComponent<Collider>().bounds.center, sizeActivate);		
	}
	
	/// <summary>
	/// Adds distance on both sides of a span, e.g. size 10 and distance 120 give 2 * (5 + 120) =
	/// 250.
	/// </summary>
	public static float getSizeForDim(float size, float distance)
	{
		float halfBounds = size * 0.5f;
		return 2.0f * (halfBounds + distance);
	}

    protected IEnumerator updateState()
    {
        while (true)
        {
            if (nodeState == NodeState.UNLOADED)
            {
                if (boundsLoad.Contains(tNodeWake.position))
                {
                    // The node stays in LOADING while it waits for the shared throttle and for the
                    // asynchronous load.
                    nodeState = NodeState.LOADING;
                    while (Time.time < timeNextStreamLoad)
                    {
                        yield return null;
                    }

                    timeNextStreamLoad = Time.time + 5;

                    Debug.Log("Loading nodestream: " + getNodeStreamRootName());
                    // The scene name equals the root object's name, so the loaded scene must
                    // contain a GameObject with exactly that name for the lookup below to find it.
                    AsyncOperation op = Application.LoadLevelAdditiveAsync(getNodeStreamRootName());

                    yield return op;

                    // objStreamRoot is null here, so getNodeStreamRoot searches the scene by name.
                    objStreamRoot = getNodeStreamRoot();
                    if (objStreamRoot != null)
                    {
                        nodeState = NodeState.LOADED;
                        // The loaded root is reparented to this node at local position zero; its
                        // rotation is left as it was loaded.
                        objStreamRoot.transform.parent = transform;
                        objStreamRoot.transform.localPosition = Vector3.zero;

                        Transform[] tAll = objStreamRoot.GetComponentsInChildren<Transform>();

                        foreach (Transform t in tAll)
                        {
                            listNodeTransforms.Add(t);
                        }

                        NodeRootInfo rootInfo = objStreamRoot.GetComponent<NodeRootInfo>();
                        if (rootInfo != null)
                        {
                            rootInfo.restoreColliders();
                        }
                    }
                    else
                    {
                        // No branch handles ERROR, so this node stops streaming from here on.
                        nodeState = NodeState.ERROR;
                    }
                }
            }
            else if (nodeState == NodeState.LOADED)
            {
                // LOADED lasts only one poll; the node then goes straight to activating or to
                // INACTIVE.
                if (boundsActivate.Contains(tNodeWake.position))
                {
                    activateNode(false);
                }
                else
                {
                    deactivateNode();
                }
            }
            else if (nodeState == NodeState.ACTIVE)
            {
                if (!boundsActivate.Contains(tNodeWake.position))
                {
                    deactivateNode();
                }
            }
            else if (nodeState == NodeState.INACTIVE)
            {
                if (boundsActivate.Contains(tNodeWake.position))
                {
                    activateNode(false);
                }
                else if ((isStreamed) && (!boundsLoad.Contains(tNodeWake.position)))
                {
                    // The state is set before the coroutine starts, so the next poll does not
                    // start a second unload.
                    nodeState = NodeState.UNLOADING;
                    StartCoroutine(doUnload());
                }
            }

            yield return new WaitForSeconds(myInterval);
        }
    }

	/// <summary>
	/// With immediate, the layer switch and ACTIVE happen in this call. Otherwise the node goes to
	/// ACTIVATING, which updateState ignores until the coroutine sets ACTIVE.
	/// </summary>
	protected void activateNode(bool immediate)
	{
		// The list is empty for a root that was adopted at init rather than streamed.
		if (listNodeTransforms.Count < 1)
		{
			Transform[] tAll = objStreamRoot.GetComponentsInChildren<Transform>();
			listNodeTransforms.AddRange(tAll);
		}

		if (immediate)
		{
			GameUtil.setLayerRecursively(objStreamRoot, MyGameMgr.LAYER_WORLD);
			nodeState = NodeState.ACTIVE;
		}
		else
		{
			nodeState = NodeState.ACTIVATING;

            if (fadeIn)
            {
                StartCoroutine(doActivateWithFade());
            }
            else
            {
                StartCoroutine(doActivateNoFade());
            }
		}
	}

	protected void deactivateNode()
	{
		// The objects are hidden by layer, not disabled, so they stay loaded and can come back
		// without a reload.
		GameUtil.setLayerRecursively(objStreamRoot, MyGameMgr.LAYER_HIDDEN);
		nodeState = NodeState.INACTIVE;
	}

	// activate mesh renderers on walls just behind the player
	// and then work forward (this way you won't see anything being activated)
	protected IEnumerator doActivateWithFade()
	{
		print("activate with fade: " + gameObject.name);

		bool done = false;

        // Only objects with a MeshFilter whose renderer's shared material uses fadeShader are
        // collected.
        List<MeshRef> listMeshRef = new List<MeshRef>();
		foreach (Transform t in listNodeTransforms)
		{
			MeshFilter mf = t.GetComponent<MeshFilter>();
            // only add meshes that use the new fade shader
			if (((mf != null) && (t.gameObject.GetComponent<Renderer>().sharedMaterial.shader == fadeShader)))
            {
				listMeshRef.Add(new MeshRef(t.gameObject, mf.mesh));
			}
		}

		print("meshes to activate with fade: " + listMeshRef.Count);

		yield return null;

		List<MeshRef> listCurrentRef = new List<MeshRef>();
		float alpha = 0;
		int baseIndex = 0;
		while (!done)
		{
			listCurrentRef.Clear();

			// Meshes are switched on in groups of three. For example, seven meshes give groups of
			// 3, 3 and 1.
			for (int i = 0; i < 3; i++)
			{
				if (baseIndex + i < listMeshRef.Count)
				{
					print("Activated mesh, currentIndex: " + (baseIndex + i));
					listMeshRef[baseIndex + i].obj.active =  true;
					listCurrentRef.Add(listMeshRef[baseIndex + i]);
				}
			}

			baseIndex += 3;
			// With an empty list, the first pass activates nothing but still runs one full fade
			// loop before ACTIVE is set.
			if (baseIndex >= listMeshRef.Count)
			{
				done = true;
			}

			alpha = 0;
			
			bool groupDone = false;
			while (!groupDone)
			{
				// Alpha climbs by 0.2 every 0.2 seconds until it is clamped at 1, so each group
				// takes about a second.
				alpha += 0.2f;
				if (alpha >= 1.0f)
				{
					alpha = 1.0f;
					groupDone = true;
				}
				
				foreach (MeshRef meshRef in listCurrentRef)
				{
					for (int i = 0; i < meshRef.colors.Length; i++)
					{
						meshRef.colors[i].a = alpha;
					}
					meshRef.mesh.colors = meshRef.colors;
				}
				
				yield return new WaitForSeconds(0.2f);
			}			
		}

		yield return null;
		
		// when we're done
		nodeState = NodeState.ACTIVE;
	}

    protected IEnumerator doActivateNoFade()
    {
        // Do Sorting if we can
        listNodeTransforms.Sort(new NodeStreamSorter(tNodeWake.position));

        yield return null;

        bool done = false;
        int index = 0;
        int total = listNodeTransforms.Count;
        // One transform changes layer every 0.2 seconds, and the loop runs total + 1 times. For
        // example, 100 transforms take about 20 seconds.
        while (!done)
        {
            if (index == total)
            {
                done = true;
            }
            else
            {
                listNodeTransforms[index].gameObject.layer = MyGameMgr.LAYER_WORLD;
            }
            
            index++;

            yield return new WaitForSeconds(0.2f);
        }

        // Each transform above got only its own layer set; this pass sets the whole hierarchy
        // under the root.
        GameUtil.setLayerRecursively(objStreamRoot, MyGameMgr.LAYER_WORLD);

        yield return null;

        nodeState = NodeState.ACTIVE;
    }
	
	/// <summary>
	/// Destroy is deferred, so the coroutine waits frames before it clears references and returns
	/// to UNLOADED, which lets the load branch fire again.
	/// </summary>
	protected IEnumerator doUnload()
	{
        if (objStreamRoot != null)
        {
            Destroy(objStreamRoot); 
            yield return null;
        }
        yield return null;

        objStreamRoot = null;
		nodeState = NodeState.UNLOADED;

		listNodeTransforms.Clear();
	}

	/// <summary>
	/// Caches the found root, so later calls do no search until objStreamRoot is cleared.
	/// </summary>
	public GameObject getNodeStreamRoot()
	{
		if (objStreamRoot == null)
		{
			objStreamRoot = GameObject.Find(getNodeStreamRootName());
			if (objStreamRoot == null)
			{
                print("streaming node, could not find node stream root: " + getNodeStreamRootName());
			}
		}

		return objStreamRoot;
	}

	/// <summary>
	/// Makes an empty root with the expected name under this node, at identity local pose, so
	/// getNodeStreamRoot finds it.
	/// </summary>
	public void createNodeStreamRoot()
	{
		objStreamRoot = new GameObject(getNodeStreamRootName());
		objStreamRoot.transform.parent = transform;
		objStreamRoot.transform.localPosition = Vector3.zero;
        objStreamRoot.transform.localRotation = Quaternion.identity;
	}

    public string getNodeStreamRootName()
    {
        // For example, prefix "NodeStream" on an object named "Cave" gives "NodeStreamRoot_Cave".
        return nodeStreamPrefix + "Root_" + gameObject.name;
    }

	void OnDrawGizmosSelected() 
	{
		Gizmos.color = Color.yellow;

		Gizmos.color = Color.cyan;
		// Draws only the activation box; the larger load box is not drawn.
		Gizmos.DrawWireCube
			(GetComponent<Collider>().bounds.center, 
			 new Vector3( getSizeForDim(GetComponent<Collider>().bounds.size.x, distActivate),
			              getSizeForDim(GetComponent<Collider>().bounds.size.y, distActivate),
			              getSizeForDim(GetComponent<Collider>().bounds.size.z, distActivate) ));
	}

}
