/*
 * Sets a camera's far plane and per-layer cull distances, and stores an NPC range in
 * MyGameMgr.maxNpcRange.
 */
using UnityEngine;

public class LayerCullConfig : MonoBehaviour
{
    public float cameraFar = 175f;
    public float distWorldObject = 60f;
    public float distNpcModel = 60f;

    public void configureCulling(Camera cam)
    {
        // camera
        cam.far = cameraFar;

        // layers
        float[] distances = new float[32];

        // Unity treats a zero entry as "use the far plane", so every layer not set here culls at
        // cameraFar.
        distances[MyGameMgr.LAYER_WORLD_OBJECT] = distWorldObject * MyGameMgr.VIEW_FACTOR;
        distances[MyGameMgr.LAYER_NPC_MODEL] = distNpcModel;

        // now layers
        distances[MyGameMgr.LAYER_WORLD_OVERLAY] = 10f;

        cam.layerCullDistances = distances;

        // a little special case, we dont want editor npcs disappearing to low, but in full scene env, we want to cull people
        if (Application.isEditor)
        {
            MyGameMgr.maxNpcRange = MyGameMgr.DEFAULT_NPC_RANGE;
        }
        else
        {
            // Example: distNpcModel 60 gives maxNpcRange 65, a five-unit margin beyond where NPC
            // models stop being drawn.
            MyGameMgr.maxNpcRange = distNpcModel + 5;
        }
    }

    /// <summary>
    /// Resets to a far plane of 175 with only the overlay layer limited to 10; the NPC range is
    /// reset even when cam is null.
    /// </summary>
    public static void setDefaultCulling(Camera cam)
    {
        if (cam != null)
        {
            cam.far = 175f;

            float[] distances = new float[32];

            // now layers
            distances[MyGameMgr.LAYER_WORLD_OVERLAY] = 10f;

            cam.layerCullDistances = distances;
        }

        MyGameMgr.maxNpcRange = MyGameMgr.DEFAULT_NPC_RANGE;
    }
}
