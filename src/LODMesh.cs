/*
 * Once a second, measures the distance from the main camera to this object's mesh bounds, hides
 * the renderer past distanceDisable, and separately swaps to distanceMaterials past
 * distanceSwapMaterial. The bounds are captured once when the coroutine starts, so a mesh that
 * moves is still measured from where it began. The near materials are saved at the first swap
 * check and restored when the camera comes back within range.
 */
using UnityEngine;
using System.Collections;

public class LODMesh : MonoBehaviour 
{
	protected MeshRenderer meshRend;

    public bool disableAtDistance = true;
    protected float camDist = 0f;
	public float distanceDisable = 100f;

	public bool swapMaterialAtDistance = false;
    public Material[] distanceMaterials;
    public float distanceSwapMaterial = 50f;
	
	protected Bounds boundsStatic;
	
	protected Material[] nearMaterials;
	protected bool isUsingDistanceMaterials = false;
    
	void Awake ()
	{
		meshRend = GetComponent<MeshRenderer>();
	}

    void Start()
    {
        StartCoroutine(doUpdate());
    }

    IEnumerator doUpdate()
    {
        // Bounds are taken in world space once; SqrDistance is zero when the camera is inside
        // them, so the mesh then always counts as near.
        boundsStatic = meshRend.bounds;
        yield return null;
        while (true)
        {
            if (disableAtDistance || swapMaterialAtDistance)
            {
                // Example: a camera 120 units from the bounds gives camDist 120, past the default
                // 100, so the renderer is hidden until the camera is within 100 again.
                camDist = Mathf.Sqrt(boundsStatic.SqrDistance(Camera.main.transform.position));

                /// DISABLE
                if (disableAtDistance)
                {
                    if (camDist > distanceDisable)
                    {
                        meshRend.enabled = false;
                    }

                    else
                    {
                        meshRend.enabled = true;
                    }
                }
                
                /// SWAP to cheaper mats
                if (swapMaterialAtDistance)
                {
                    // Reading materials here makes per-renderer copies, captured once before any
                    // swap so they hold the near set to restore later.
                    if (nearMaterials == null)
                    {
                        nearMaterials = meshRend.materials;
                    }

                    // get materials far away
                    if (camDist > distanceSwapMaterial)
                    {
                        if (!isUsingDistanceMaterials)
                        {
                            isUsingDistanceMaterials = true;
                            meshRend.materials = distanceMaterials;
                        }
                    }

                    // get pretty materials close in
                    else
                    {
                        if (isUsingDistanceMaterials)
                        {
                            meshRend.materials = nearMaterials;
                            isUsingDistanceMaterials = false;
                        }
                    }
                }
            }
            
            yield return new WaitForSeconds(1f);
        }
    }
}
