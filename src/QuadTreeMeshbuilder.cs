/*
 * Builds, saves and loads a quadtree of mesh instances on the XZ plane, and reports which leaves
 * lie near an active point. When building, compileMesh bakes a mesh into world space, and
 * prepareStructure drops instances into leaves through a Hashtable keyed by node name, splitting a
 * leaf once it is full. pack then moves those lists into arrays, and saveToStream writes the tree
 * depth first. When loading, loadFromStream rebuilds the tree, keeps a detailLevel share of each
 * leaf's meshes, and merges them into one vertex buffer with a submesh per material, which
 * fillMesh uploads. At run time, traverse tests each node against the active circle and tells a
 * handler when a leaf enters or leaves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeshInstance
{
    public int matIndex;
    public Vector3 pos;
    public Vector3[] vertices;
    public Vector2[] uv;
    public int[] triangles;

    public MeshInstance(Vector3 pos, int matIndex)
    {
        this.pos = pos;
        this.matIndex = matIndex;
    }

    /// <summary>
    /// The matrix is applied to every vertex, so the copy holds world-space positions. Normals are
    /// not kept; fillMesh recalculates them.
    /// </summary>
    public void compileMesh(Matrix4x4 matrix, Mesh mesh)
    {
        vertices = mesh.vertices;
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = matrix.MultiplyPoint3x4(vertices[i]);
        }

        uv = mesh.uv;
        triangles = mesh.triangles;
    }

    /// <summary>
    /// The field order must match loadFromStream exactly.
    /// </summary>
    public void saveToStream(FileWriteStream st)
    {
        st.writeInt(matIndex);
        st.writeVector3(pos);
        st.writeVector3Array(vertices);
        st.writeVector2Array(uv);
        st.writeIntArray(triangles);
    }

    public void loadFromStream(FileReadStream st)
    {
        matIndex = st.readInt();
        pos = st.readVector3();
        vertices = st.readVector3Array();
        uv = st.readVector2Array();
        triangles = st.readIntArray();
    }
}

public class QuadNodeStats
{
    public int leafNodeCount;
    public int totalMeshCount;

    public override string ToString()
    {
        return "QuadNodeStats - LeafNodes: " + leafNodeCount + ", TotalMeshes: " + totalMeshCount;
    }
}

public class QuadNode
{
    // Datavalues.
    public string name;
    public int depth;
    public Bounds bbox;

    // Tree structure data.
    public Vector2 pos;
    public QuadNode[] child;

    // The mesh instances inside of this node.. size 0 means four non-null children.
    public MeshInstance[] meshes;

    // The radius of the transform.. needed for culling.. inlined..
    public float radius;

    // The value that represents the activity of this mesh.
    public bool isActive;

    // Auto computed fields:
    private int numMaterials;
    private int totalVerts;
    private int totalUv;
    private int numMeshes;
    private List<int> listMatIndex;
    private List<int> listMatTris;
    private List<int> listMeshOffset;
    private Vector3[] verts;
    private Vector2[] uv;
    public Color[] colors;
    private List<int[]> triangles;

    // For naming.
    public static int queryDistanceCalcs = 0;
    /// <summary>
    /// The stored name comes from getNodeId, not from the constructor argument, so every node gets
    /// a distinct key for the build Hashtable.
    /// </summary>
    public static int nodeId = 0;

    public QuadNode(string name, int depth, Bounds bbox)
    {
        this.depth = depth;
        this.bbox = bbox;
        radius = bbox.extents.x * 1.414f;
        pos = new Vector2(bbox.center.x, bbox.center.z);

        // Finds a unique name for this element.
        this.name = getNodeId();
    }

    public bool isLeaf()
    {
        if (child == null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A leaf notifies the handler only when its state changes. An overlapping internal node visits
    /// all four children. A non-overlapping one that was active visits them once more so its active
    /// leaves report inactive, then marks itself inactive; inactive subtrees are skipped. numMeshes
    /// is set only by loadFromStream, so only loaded leaves report.
    /// </summary>
    public void traverse(QuadTreeStream qst, QuadTreeStreamHandler packNotify)
    {
        if (isLeaf())
        {
            if (numMeshes > 0)
            {
                queryDistanceCalcs++;
                if (Vector2.Distance(pos, qst.activePos) - radius <= qst.activeRadius)
                {
                    // Hide a mesh or show a mesh depending on what state it's in.
                    if (isActive == false)
                    {
                        isActive = true;
                        packNotify.onBecameActive(this);
                    }
                    // else was active already, do nothing
                }
                else if (isActive == true)
                {
                    isActive = false;
                    packNotify.onBecameInactive(this);
                }
            }
        }
        else
        {
            queryDistanceCalcs++;
            if (Vector2.Distance(pos, qst.activePos) - radius <= qst.activeRadius)
            {
                isActive = true;
                for (int i = 0; i < 4; i++)
                {
                    child[i].traverse(qst, packNotify);
                }
            }
            else
            {
                if (isActive == true)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        child[i].traverse(qst, packNotify);
                    }
                    isActive = false;
                }
            }
        }
    }


    /// <summary>
    /// Uses the same overlap test as traverse but changes no state and sends no notifications.
    /// </summary>
    public void findActiveLeafs(QuadTreeStream qst, List<QuadNode> leafList)
    {
        if (isLeaf())
        {
            if (numMeshes > 0)
            {
                if (Vector2.Distance(pos, qst.activePos) - radius <= qst.activeRadius)
                {
                    leafList.Add(this);
                }
            }
        }
        else
        {
            if (Vector2.Distance(pos, qst.activePos) - radius <= qst.activeRadius)
            {
                for (int i = 0; i < 4; i++)
                {
                    child[i].findActiveLeafs(qst, leafList);
                }
            }
        }
    }

    /// <summary>
    /// Collects distinct material indices in the order they first appear, with a zero triangle
    /// count for each. For example, matIndex values 2, 0, 2 give [2, 0].
    /// </summary>
    private int calcNumMaterials()
    {
        if (numMeshes < 1)
        {
            return 0;
        }

        // Temporary index of material indices ..
        listMatIndex.Clear();
        listMatTris.Clear();

        for (int i = 0; i < meshes.Length; i++)
        {
            if (listMatIndex.Contains(meshes[i].matIndex) == false)
            {
                listMatIndex.Add(meshes[i].matIndex);
                listMatTris.Add(0);
            }
        }

        return listMatIndex.Count;
    }

    /// <summary>
    /// Example: two meshes of 4 vertices each, with matIndex 2 and 0, give offsets [0, 4] and 8
    /// vertices. Submesh 0 keeps mesh 0's indices, and submesh 1 gets mesh 1's indices plus 4.
    /// </summary>
    public void calcNodeMeshStats(bool useVertexColors)
    {
        totalVerts = 0;
        totalUv = 0;

        listMatIndex = new List<int>();
        listMatTris = new List<int>();
        listMeshOffset = new List<int>();

        // Calculates the same global index for each material in the meshes.
        numMaterials = this.calcNumMaterials();
        if (numMaterials < 1)
        {
            return;
        }

        for (int i = 0; i < meshes.Length; i++)
        {
            listMeshOffset.Add(totalVerts);
            totalVerts += meshes[i].vertices.Length;
            totalUv += meshes[i].uv.Length;
        }

        // Fill an array of triangle sizes ..
        for (int i = 0; i < listMatIndex.Count; i++)
        {
            int matIndex = listMatIndex[i];
            for (int j = 0; j < meshes.Length; j++)
            {
                if (meshes[j].matIndex == matIndex)
                {
                    listMatTris[i] = listMatTris[i] + meshes[j].triangles.Length;
                }
            }
        }


        verts = new Vector3[totalVerts];
        // uv is sized by the vertex count so it lines up with verts; vertices without a UV keep
        // zero.
        uv = new Vector2[totalVerts];

        if (useVertexColors == true)
        {
            colors = new Color[totalVerts];
        }

        triangles = new List<int[]>();

        int currentDestVert = 0;
        for (int i = 0; i < meshes.Length; i++)
        {
            for (int j = 0; j < meshes[i].vertices.Length; j++)
            {
                verts[currentDestVert] = meshes[i].vertices[j];
                if (j < meshes[i].uv.Length)
                {
                    uv[currentDestVert] = meshes[i].uv[j];
                }

                if (useVertexColors == true)
                {
                    colors[currentDestVert] = Color.white;
                }

                currentDestVert++;
            }
        }

        for (int i = 0; i < numMaterials; i++)
        {
            int matIndex = listMatIndex[i];
            int trisForMat = listMatTris[i];
            triangles.Add(new int[trisForMat]);

            // Reused here as the write position in this material's triangle array.
            currentDestVert = 0;
            for (int j = 0; j < meshes.Length; j++)
            {
                if (meshes[j].matIndex == matIndex)
                {
                    for (int k = 0; k < meshes[j].triangles.Length; k++)
                    {
                        triangles[i][currentDestVert] = meshes[j].triangles[k] + listMeshOffset[j];
                        currentDestVert++;
                    }
                }
            }
        }

        // Sets elements to null ..
        for (int i = 0; i < meshes.Length; i++)
        {
            meshes[i].vertices = null;
            meshes[i].uv = null;
            meshes[i].triangles = null;
        }
        meshes = null;
    }

    /// <summary>
    /// Submesh i is drawn with mat[listMatIndex[i]], so mat must cover every material index used.
    /// Colors are uploaded only with fadeIn, which needs calcNodeMeshStats to have run with
    /// useVertexColors.
    /// </summary>
    public void fillMesh(bool fadeIn, Material[] mat, MeshRenderer meshRenderer, Mesh mesh)
    {
        if (numMeshes < 1)
        {
            mesh.Clear();
            return;
        }

        mesh.Clear();
        mesh.subMeshCount = numMaterials;

        mesh.vertices = verts;
        mesh.uv = uv;

        if (fadeIn == true)
        {
            mesh.colors = colors;
        }

        for (int i = 0; i < numMaterials; i++)
        {
            mesh.SetTriangles(triangles[i], i);
        }

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        // Pull the array of mats for this mesh and set to the material since all the mats are now in one mesh.
        ArrayList listMat = new ArrayList();
        // The renderer stays off while its material array is swapped.
        meshRenderer.enabled = false;
        for (int i = 0; i < numMaterials; i++)
        {
            int matIndex = listMatIndex[i];
            listMat.Add(mat[matIndex]);
        }

        // Sets the variable.
        meshRenderer.sharedMaterials = (Material[])listMat.ToArray(typeof(Material));
        meshRenderer.enabled = true;
    }

    /// <summary>
    /// These helpers change only the colors array; a Mesh shows the change only when the array is
    /// assigned to it again.
    /// </summary>
    public void setAlphaAll(float alpha)
    {
        Color c = new Color(1f, 1f, 1f, alpha);
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = c;
        }
    }

    public void addAlphaAll(float alpha)
    {
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i].a = colors[i].a + alpha;
        }
    }

    /// <summary>
    /// After createChildren this node is no longer a leaf, so prepareStructure routes each of its
    /// held meshes into a child. The node's own list is then emptied.
    /// </summary>
    public void split(int meshesPerNode, Hashtable htTemp)
    {
        // Splits this nodes ..
        log("split node, depth: " + depth);
        createChildren();

        ArrayList listMeshes = (ArrayList)htTemp[name];
        foreach (MeshInstance m in listMeshes)
        {
            prepareStructure(meshesPerNode, htTemp, m);
        }

        listMeshes.Clear();
    }

    /// <summary>
    /// Each child is half as wide and just as tall. For example, parent center 0 with size 100 x 20
    /// x 100 gives children of size 50 x 20 x 50, centered at x and z of plus or minus 25.
    /// </summary>
    private void createChildren()
    {
        child = new QuadNode[4];

        // Children are half wide, so are their extents, add from bottom left clockwise.
        Vector3 size = bbox.extents;
        size.y = bbox.size.y;

        float halfWidth = size.x * 0.5f;

        Vector3 center = bbox.center;
        center.x -= halfWidth;
        center.z -= halfWidth;
        child[0] = new QuadNode("quad_" + (depth + 1) + "_0", depth + 1, new Bounds(center, size));

        center = bbox.center;
        center.x -= halfWidth;
        center.z += halfWidth;
        child[1] = new QuadNode("quad_" + (depth + 1) + "_1", depth + 1, new Bounds(center, size));

        center = bbox.center;
        center.x += halfWidth;
        center.z += halfWidth;
        child[2] = new QuadNode("quad_" + (depth + 1) + "_2", depth + 1, new Bounds(center, size));

        center = bbox.center;
        center.x += halfWidth;
        center.z -= halfWidth;
        child[3] = new QuadNode("quad_" + (depth + 1) + "_3", depth + 1, new Bounds(center, size));
    }

    public string getNodeId()
    {
        string id = "quad_" + depth + "_" + nodeId;
        nodeId++;

        return id;
    }

    public bool contains(Vector3 pos)
    {
        return bbox.Contains(pos);
    }

    /// <summary>
    /// Pre-order: name, depth, bounds, then 4 and the children, or 0 followed by the leaf's mesh
    /// count and instances. Meaningful only after pack has filled meshes.
    /// </summary>
    public void saveToStream(FileWriteStream st)
    {
        // Writes the name and container creation.
        st.writeString(name);
        st.writeInt(depth);
        st.writeVector3(bbox.center);
        st.writeVector3(bbox.size);

        // If the array is not null, then we write that the array is size 0 due to an interpreted leaf node.
        if (isLeaf() == false)
        {
            st.writeInt(4);
            for (int i = 0; i < 4; i++)
            {
                child[i].saveToStream(st);
            }
        }
        else
        {
            st.writeInt(0);
            if (meshes != null)
            {
                st.writeInt(meshes.Length);
                for (int i = 0; i < meshes.Length; i++)
                {
                    meshes[i].saveToStream(st);
                }
            }
            else
            {
                st.writeInt(0);
            }
        }
    }

    /// <summary>
    /// Mirrors saveToStream. For example, 10 meshes at detailLevel 0.35 keep 3; all 10 are still
    /// read so the stream stays aligned. The handler is called for every node, and for internal
    /// nodes made here meshes is null.
    /// </summary>
    public void loadFromStream(FileReadStream st, float detailLevel, bool useVertexColors, QuadTreeStreamHandler handler)
    {
        // Reads the name and container creation.
        name = st.readString();

        depth = st.readInt();
        Vector3 center = st.readVector3();
        Vector3 size = st.readVector3();
        bbox = new Bounds(center, size);

        radius = bbox.extents.x * 1.414f;
        pos = new Vector2(bbox.center.x, bbox.center.z);

        int childCount = st.readInt();

        if (childCount > 0)
        {
            createChildren();

            for (int i = 0; i < 4; i++)
            {
                child[i].loadFromStream(st, detailLevel, useVertexColors, handler);
            }
        }
        else
        {
            numMeshes = st.readInt();

            if (numMeshes > 0)
            {
                int numLoad = (int)(((float)numMeshes) * detailLevel);
                if (numLoad > 0)
                {
                    meshes = new MeshInstance[numLoad];
                }

                for (int i = 0; i < numMeshes; i++)
                {
                    MeshInstance m = new MeshInstance(Vector3.zero, 0);
                    m.loadFromStream(st);

                    if (i < numLoad)
                    {
                        meshes[i] = m;
                    }
                    else
                    {
                        // Don't keep the mesh because we ONLY keep a certain percentage of meshes because of detail level factors.
                    }
                }
                numMeshes = numLoad;
            }
        }

        handler.onMeshInstancesLoaded(meshes);
        calcNodeMeshStats(useVertexColors);
    }

    /// <summary>
    /// Descends by bounding box. A position outside this node is dropped with a log entry, and a
    /// mesh goes to the first child whose box contains it.
    /// </summary>
    public void prepareStructure(int meshesPerNode, Hashtable htTemp, MeshInstance m)
    {
        if (contains(m.pos) == false)
        {
            log("prepareStructure node does not contain position");
            return;
        }

        if (isLeaf() == false)
        {
            for (int i = 0; i < 4; i++)
            {
                if (child[i].contains(m.pos) == true)
                {
                    child[i].prepareStructure(meshesPerNode, htTemp, m);
                    return;
                }
            }
            log("No child contained the mesh position");
        }
        else
        {
            // If the array of meshes does not contain the meshes, start a new arraylist to insert them into.
            if (htTemp[name] == null)
            {
                ArrayList listMeshes = new ArrayList();
                htTemp[name] = listMeshes;
                log("Created quadnode list: " + name);
            }

            // Pulls the list of mesh instances so we can add to the list.
            ArrayList list = (ArrayList)htTemp[name];
            // A leaf holds at most meshesPerNode meshes. The one that overflows it causes a split
            // and is then inserted again.
            if (list.Count >= meshesPerNode)
            {
                // Splits this nodes ..
                split(meshesPerNode, htTemp);
                prepareStructure(meshesPerNode, htTemp, m);
            }
            else
            {
                list.Add(m);
            }
        }
    }

    /// <summary>
    /// Leaves with no list entry keep meshes null.
    /// </summary>
    public void pack(Hashtable htTemp)
    {
        if (isLeaf() == true)
        {
            ArrayList list = (ArrayList)htTemp[name];
            if (list != null)
            {
                if (list.Count > 0)
                {
                    log("packing: " + list.Count);
                    meshes = new MeshInstance[list.Count];

                    int index = 0;
                    foreach (MeshInstance m in list)
                    {
                        meshes[index] = m;
                        index++;
                    }
                    list.Clear();
                }
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                child[i].pack(htTemp);
            }
        }
    }

    /// <summary>
    /// Only leaves with a non-null meshes array are counted.
    /// </summary>
    public void getStats(QuadNodeStats stats)
    {
        if (isLeaf() == true)
        {
            if (meshes != null)
            {
                stats.totalMeshCount += meshes.Length;
                stats.leafNodeCount++;
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                child[i].getStats(stats);
            }
        }
    }

    private void log(string s)
    {
        Debug.Log(s);
    }
}
