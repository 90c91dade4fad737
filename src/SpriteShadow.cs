/*
 * Builds a flat square mesh on a child object and, each frame, places it where a downward ray from
 * one unit above this object hits the chosen layer. The square is tilted to the surface normal and
 * lifted by shadowOffsetY. Awake creates the child, its renderer and the layer mask; Start assigns
 * the material, fills the mesh and creates the ray, so Update relies on both having run. When
 * nothing is hit within range, the shadow is hidden.
 */
using UnityEngine;

public class SpriteShadow : MonoBehaviour
{
    public Material shadowMaterial;
    public float spriteSize = 1f;

    public int raycastLayer = MyGameMgr.LAYER_WORLD;
    public float shadowOffsetY = 0.05f;

    Transform myTransform;
    GameObject objShadow;
    Transform shadowTransform;
    Mesh shadowMesh;
    Ray ray;
    RaycastHit rayHit;
    int rayMask;
    Vector3 startRay;

    Vector3 shadowPos;

    MeshRenderer shadowRenderer;

    void Awake()
    {
        myTransform = transform;

        objShadow = new GameObject("SpriteShadow");
        objShadow.layer = MyGameMgr.LAYER_WORLD_OVERLAY;
        shadowTransform = objShadow.transform;
        shadowTransform.parent = transform;
        shadowTransform.localPosition = Vector3.zero;
        shadowTransform.localRotation = Quaternion.identity;

        MeshFilter mf = (MeshFilter)objShadow.AddComponent(typeof(MeshFilter));
        shadowRenderer = (MeshRenderer)objShadow.AddComponent(typeof(MeshRenderer));
        shadowMesh = mf.mesh;

        rayMask = 0;
        // Masks to a single layer; the & 31 keeps the shift within the 32 layer bits, so layer 8
        // gives mask 256.
        rayMask |= (1 << ((raycastLayer) & 31));
    }
    void Start()
    {
        shadowRenderer.material = shadowMaterial;

        Vector3[] verts = new Vector3[4];
        Vector2[] uvs = new Vector2[4];
        int[] tris = new int[6];

        float half = spriteSize / 2f;

        // The quad lies in the XZ plane, centred on the origin with spriteSize per side. Triangles
        // 0-1-2 and 0-2-3 wind clockwise seen from above, so the face points up.
        verts[0] = new Vector3(-half, 0f, -half);
        verts[1] = new Vector3(-half, 0f, half);
        verts[2] = new Vector3(half, 0f, half);
        verts[3] = new Vector3(half, 0f, -half);

        uvs[0] = new Vector2(0f, 0f);
        uvs[1] = new Vector2(0, 1f);
        uvs[2] = new Vector2(1f, 1f);
        uvs[3] = new Vector2(1f, 0f);

        tris[0] = 0;
        tris[1] = 1;
        tris[2] = 2;
        tris[3] = 0;
        tris[4] = 2;
        tris[5] = 3;

        shadowMesh.Clear();
        shadowMesh.vertices = verts;
        shadowMesh.uv = uvs;
        shadowMesh.triangles = tris;

        // !!!! IMPORTANT, raycast 1 near to avoid skin walls
        ray = new Ray(Vector3.zero, new Vector3(0, -1f, 0));
    }
    void Update()
    {
        startRay = myTransform.position;
        startRay.y += 1;
        ray.origin = startRay;
        // The ray starts one unit above the pivot and reaches 100 units down, so ground more than
        // 99 units below the pivot is not found.
        if (Physics.Raycast(ray, out rayHit, 100f, rayMask))
        {
            shadowRenderer.enabled = true;
            shadowPos = rayHit.point;
            shadowPos.y += shadowOffsetY;
            shadowTransform.position = shadowPos;
            shadowTransform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
        }
        else
        {
            shadowRenderer.enabled = false;
            // Besides being hidden, the shadow is parked far below the scene until the next hit.
            shadowTransform.position = new Vector3(0f, -10000f, 0);
        }
    }
}
