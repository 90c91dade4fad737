/*
 * Builds and streams a 2D spatial tree over scenery meshes, working in the x–z ground plane. build
 * first sizes a square root box around all objects. It then turns each object into a MeshInstance,
 * which root.prepareStructure files into the tree using the shared htBuild table. Finally it packs
 * the tree with that same table and gathers stats. A built or loaded root must exist before
 * traverse, which stores the query circle in activePos and activeRadius and hands it, with the
 * handler, to the root.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class QuadTreeStream
{
    public QuadNode root;
    public QuadNodeStats stats;

    public List<Material> listMaterials;
    public List<Mesh> listMeshes;

    /// <summary>
    /// Scratch table shared by prepareStructure and pack during one build; each build call starts a
    /// fresh one.
    /// </summary>
    Hashtable htBuild;
    public int meshCount;
    public int nodeCount;

    public Vector2 activePos;
    public float activeRadius;


    public QuadTreeStream()
    {
        listMaterials = new List<Material>();
        listMeshes = new List<Mesh>();
    }

    public void traverse(QuadTreeStreamHandler handler, Vector3 pos, float searchRadius)
    {
        // World z goes into activePos.y because the tree works in the ground plane; pos.y is not
        // used.
        activePos.x = pos.x;
        activePos.y = pos.z;
        activeRadius = searchRadius;
        
        // Static counter, reset here so its value covers only this traversal.
        QuadNode.queryDistanceCalcs = 0;
        
        root.traverse(this, handler);
    }

    public void build(int meshesPerNode, List<GameObject> objList)
    {
        htBuild = new Hashtable();
        
        buildRoot(objList);

        foreach (GameObject go in objList)
        {
            processMesh(go, meshesPerNode);
        }

        finishBuild();
    }

    void buildRoot(List<GameObject> objList)
    {
        log("building root");
        
        // Starting from a zero-size box at the origin means Encapsulate always keeps the origin
        // inside the root box, even when every mesh lies far from it.
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        
        foreach (GameObject go in objList)
        {
            MeshRenderer mr = (MeshRenderer)go.GetComponent(typeof(MeshRenderer));
            b.Encapsulate(mr.bounds);
        }

        // square this out (assume x contains max bounds)
        Vector3 min = b.min;
        Vector3 max = b.max;
        // Example: min (10, y, -40) and max (90, y, 60) become min x,z = -40 and max x,z = 90, a
        // 130 by 130 square.
        if (min.x < min.z)
        {
            min.z = min.x;
        }
        else
        {
            min.x = min.z;
        }
        if (max.x < max.z)
        {
            max.x = max.z;
        }
        else
        {
            max.z = max.x;
        }

        // give 500 m padding vertically
        Vector3 c = b.center;
        // This replaces the meshes' own vertical extent rather than adding to it, so the root is
        // always 1000 tall about the centre.
        min.y = c.y-500;
        max.y = c.y+500;
        
        b.SetMinMax(min, max);

        // create our root
        root = new QuadNode("root", 0, b);

        log("buildRoot done: "+b);
    }

    /// <summary>
    /// Uses root and htBuild, so it must run after buildRoot inside build.
    /// </summary>
    public void processMesh(GameObject obj, int meshesPerNode)
    {
        MeshFilter mf = (MeshFilter)obj.GetComponent(typeof(MeshFilter));
        Mesh mesh = mf.sharedMesh;
        
        // get the material for this mesh
        int mi = getMaterialIndex(obj.GetComponent<Renderer>().sharedMaterial);
        
        // create a mesh instance 
        MeshInstance mi2 = new MeshInstance(obj.transform.position, mi);
        mi2.compileMesh(obj.transform.localToWorldMatrix, mesh);
        
        // add it to the node structure
        root.prepareStructure(meshesPerNode, htBuild, mi2);
    }

    private void finishBuild()
    {
        root.pack(htBuild);
        calcStats();
    }

    public void calcStats()
    {
        stats = new QuadNodeStats();
        root.getStats(stats);
    }


    /*** resource caches for file io ***/
    public int getMaterialIndex(Material mat)
    {
        // Linear search keeps first-seen order, so repeated materials share an index: A, B, A
        // gives 0, 1, 0.
        if (!listMaterials.Contains(mat))
        {
            listMaterials.Add(mat);
        }
        return listMaterials.IndexOf(mat);
    }

    public int getMeshIndex(Mesh mesh)
    {
        if (!listMeshes.Contains(mesh))
        {
            listMeshes.Add(mesh);
        }
        return listMeshes.IndexOf(mesh);
    }


    /*** file I/O ***/
    public void saveToResourceFile(string filename)
    {
        // Writes under the project's Resources/DetailPacks folder, so loadFromResourceFile can
        // reach it through Resources.Load with the same DetailPacks prefix.
        string path = Application.dataPath + "/Resources/DetailPacks/" + filename;
        log("QuadTreeStream save to file: " + path);

        FileStream fs = new FileStream(path, FileMode.Create);
        BinaryWriter stream = new BinaryWriter(fs);
        FileWriteStream fws = new FileWriteStream(stream);
        root.saveToStream(fws);
        fws.close();
    }

    public void loadFromResourceFile(string assetFilename, float detailLevel, bool useVertexColors, QuadTreeStreamHandler handler)
    {
        string path = "DetailPacks/" + assetFilename;
        TextAsset t = (TextAsset) Resources.Load(path) as TextAsset;
        
        // copy stream
        MemoryStream mem = new MemoryStream(t.bytes);
        BinaryReader stream = new BinaryReader(mem);
        
        loadFromStream(stream, detailLevel, useVertexColors, handler);
        t = null;
    }

    protected void loadFromStream(BinaryReader br, float detailLevel, bool useVertexColors, QuadTreeStreamHandler handler)
    {
        // create fr
        FileReadStream frs = new FileReadStream(br);

        // load nodes into root (assume one) from stream
        root = new QuadNode("root", 0, new Bounds());
    
        // The root was just rebuilt with empty bounds, dropping any earlier tree, before its
        // loadFromStream reads the stream.
        root.loadFromStream(frs, detailLevel, useVertexColors, handler);
        
        frs.close();
    }



    private void log(string s)
    {
        Debug.Log(s);
    }

}
