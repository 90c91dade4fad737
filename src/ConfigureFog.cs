/*
 * Pushes fog colour and near/far distances into a set of materials, and caps the maximum LOD of a
 * fixed list of mobile shaders by device generation. onConfigure runs from Awake when
 * autoConfigureOnWake is set, or when called directly, and picks one of two paths. The editor path
 * finds every MeshRenderer using one of mats and writes into its per-renderer material instances.
 * The device path writes straight into mats and then caps shader LOD. A separate debug path hides
 * every renderer, then turns them back on one shader at a time with an eight-second pause between
 * shaders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConfigureFog : MonoBehaviour
{
    /// <summary>
    /// When set, Awake runs onConfigure; otherwise something else must call it for any fog values
    /// to be applied.
    /// </summary>
    public bool autoConfigureOnWake = false;
    public Material[] mats;
    /// <summary>
    /// Chooses where fog values come from: true uses fogColor and the two distances below, false
    /// copies RenderSettings as they are at the moment of configuring.
    /// </summary>
    public bool overrideRenderSettings = false;
    public Color fogColor;
    public float fogStartDistance;
    public float fogEndDistance = 200f;

    /// <summary>
    /// Forces the device path even in the editor, though the editor-only configureShaders(3) call
    /// that follows still overrides the LOD it set.
    /// </summary>
    public bool simulateDevice = false;  // true to debug on device
    /// <summary>
    /// On the device path this raises the LOD threshold from DEFAULT_MIN_DEVICE_GEN_FOG to 100, so
    /// any device generation below 100 gets the low shader LOD.
    /// </summary>
    public bool noFogZone = false;       // true to debug on device low end
    public bool doShaderDebug = false;

    // device generation
    public static int DEFAULT_MIN_DEVICE_GEN_FOG = 3;

    void Awake()
    {
        if (autoConfigureOnWake) 
        {
            onConfigure();
        }
    }

    public void onConfigure()
    {
        // Order matters: configureForDevice calls configureShaders itself, and the editor-only
        // call below runs last, so in the editor the threshold of 3 always wins.
        if (simulateDevice)
        {
            configureForDevice();
        }
        else if (Application.isEditor)
        {
            configureForEditor();
        }
        else
        {
            configureForDevice();
        }

        if (Application.isEditor)
        {
            // we want to fix the shader LOD to the lowest standard for each device for production, 
            // but for the editor, we want the rainbow shaders back to complete the look of the game for visual aids.
            configureShaders(3);
        }
    }

    // creates new set of shaders based on the specified device generation
    public static void configureShaders(int minFogGen)
    {
        // Only these named shaders are touched; maximumLOD is set on the shader itself, so every
        // material using one of them is affected at once.
        List<string> shaderNames = new List<string>();
        shaderNames.Add("Mobile/Diffuse Fast Fog");
        shaderNames.Add("Mobile/Diffuse Fast Fog 2-Sided");
        shaderNames.Add("Mobile/Fast Fog Colored");
        shaderNames.Add("Mobile/UnlitVertexAlpha Wind and Fast Fog");
        shaderNames.Add("Mobile/Nature Wind AlphaXTex Fast Fog");

        // gui
        shaderNames.Add("Mobile/Nature Wind AlphaX");
        shaderNames.Add("Mobile/Nature Wind AlphaXTex");

        foreach (string shaderName in shaderNames)
        {
            Shader shader = Shader.Find(shaderName);

            // A shader that Shader.Find cannot resolve is logged and skipped, so one missing name
            // does not stop the rest from being configured.
            if (shader == null)
            {
                MonoBehaviour.print("could not find shader: " + shaderName);
                continue;
            }
            MonoBehaviour.print("Configuring shader: " + shaderName);


            // super low-end
            if (GameMgr.DEVICE_GEN < minFogGen)
            {
                // Example: with DEVICE_GEN 2 and minFogGen 3, 2 < 3 picks SHADER_LOD_LOW; a
                // DEVICE_GEN of 3 or higher picks SHADER_LOD_HIGH.
                shader.maximumLOD = MyGameMgr.SHADER_LOD_LOW;
            }
            // good + back-ups
            else
            {
                shader.maximumLOD = MyGameMgr.SHADER_LOD_HIGH;
            }

            MonoBehaviour.print("Configured shader MAX LOD: " + shader.maximumLOD);
        }
    }

    // in editor, materials are HANDED to us in list
    protected void configureForEditor()
    {
        // Deduplicates mats so a material listed twice is matched only once when renderers are
        // scanned.
        List<Material> checkMats = new List<Material>();
        for (int i = 0; i < mats.Length; i++)
        {
            if (!checkMats.Contains(mats[i]))
            {
                checkMats.Add(mats[i]);
            }
        }

        // look for all clones in the entire scene
        List<int> matIndexes = new List<int>();
        // Scans every active MeshRenderer in the scene and records which slot indexes hold one of
        // the listed materials, compared by reference against sharedMaterials.
        MeshRenderer[] meshRenderers = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
        for (int j = 0; j < meshRenderers.Length; j++)
        {
            matIndexes.Clear();
            Material[] mats = meshRenderers[j].sharedMaterials;
            for (int k = 0; k < mats.Length; k++)
            {
                if (checkMats.Contains(mats[k]))
                {
                    matIndexes.Add(k);
                }
            }

            // Reading materials gives per-renderer copies of the whole array, so the matched slots
            // are edited by index in that copy and the array is written back whole; the shared
            // material assets stay unchanged.
            if (matIndexes.Count > 0)
            {
                // we need to clone all materials together so they stay in proper index position
                Material[] allMats = meshRenderers[j].materials;

                // go through and configure all the right materials
                foreach (int matIndex in matIndexes)
                {
                    configureMaterial(allMats[matIndex]);
                }

                // write to the renderer all materials
                meshRenderers[j].materials = allMats;
            }
        }

    }

    // on device, materials are already found
    protected void configureForDevice()
    {
        // On the device the listed materials are edited directly, so every renderer sharing them
        // picks up the new fog values.
        for (int i = 0; i < mats.Length; i++)
        {
            configureMaterial(mats[i]);
        }

        if (noFogZone)
        {
            // KEY off of the parameter to know when to set LOD.  
            // we need to establish this, now that materials for all environments will have this issue
            configureShaders(100);
        }
        else
        {
            configureShaders(DEFAULT_MIN_DEVICE_GEN_FOG);
        }
    }

    /// <summary>
    /// Writes the three fog properties into one material; a null slot is skipped rather than
    /// throwing.
    /// </summary>
    protected void configureMaterial(Material mat)
    {
        // try to protect from weird multi-clones already having config
        if (mat == null)
            return;

        // color / s / e
        if (overrideRenderSettings)
        {
            mat.SetColor("_FogColor", fogColor);
            mat.SetFloat("_FogNear", fogStartDistance);
            mat.SetFloat("_FogFar", fogEndDistance);
        }

        else
        {
            mat.SetColor("_FogColor", RenderSettings.fogColor);
            mat.SetFloat("_FogNear", RenderSettings.fogStartDistance);
            mat.SetFloat("_FogFar", RenderSettings.fogEndDistance);
        }
    }

    /// <summary>
    /// Returns true only when every fog property the material has matches the current source
    /// values. Properties the shader lacks are not checked, so a material with none of them counts
    /// as configured. Outside the editor it always returns false.
    /// </summary>
    protected bool isAlreadyConfigured(Material mat)
    {
        // always override in device
        if (!Application.isEditor)
            return false;

        // color
        if (mat.HasProperty("_FogColor"))
        {
            Color matColor = mat.GetColor("_FogColor");
            if (overrideRenderSettings)
            {
                if (matColor != fogColor)
                    return false;
            }
            else if (matColor != RenderSettings.fogColor)
                return false;
        }

        // start
        if (mat.HasProperty("_FogNear"))
        {
            float matNear = mat.GetFloat("_FogNear");
            if (overrideRenderSettings)
            {
                if (matNear != fogStartDistance)
                    return false;
            }
            else if (matNear != RenderSettings.fogStartDistance)
                return false;
        }

        // end
        if (mat.HasProperty("_FogFar"))
        {
            float matFar = mat.GetFloat("_FogFar");
            if (overrideRenderSettings)
            {
                if (matFar != fogEndDistance)
                    return false;
            }
            else if (matFar != RenderSettings.fogEndDistance)
                return false;
        }

        return true;
    }

    /// <summary>
    /// DEBUG to run every shader
    /// </summary>
    protected void runShaderDebug()
    {
        // Collects the distinct shader names used by the shared materials of all mesh and skinned
        // renderers, then resolves each name back to a Shader with Shader.Find.
        List<string> allShaderNames = new List<string>();
        MeshRenderer[] all = UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];

        for (int i = 0; i < all.Length; i++)
        {
            Material[] mats = all[i].sharedMaterials;
            for (int j = 0; j < mats.Length; j++)
            {
                if (mats[j] == null)
                    continue;
                string shaderName = mats[j].shader.name;
                if (!allShaderNames.Contains(shaderName))
                {
                    allShaderNames.Add(shaderName);
                }
            }
        }

        SkinnedMeshRenderer[] allSkinned = UnityEngine.Object.FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
        for (int i = 0; i < allSkinned.Length; i++)
        {
            Material[] mats = allSkinned[i].sharedMaterials;
            for (int j = 0; j < mats.Length; j++)
            {
                if (mats[j] == null)
                    continue;
                string shaderName = mats[j].shader.name;
                if (!allShaderNames.Contains(shaderName))
                {
                    allShaderNames.Add(shaderName);
                }
            }
        }

        List<Shader> allShaders = new List<Shader>();
        foreach (string shaderName in allShaderNames)
        {
            allShaders.Add(Shader.Find(shaderName));
        }

        // One entry per distinct shader, in the order each was first seen; this order drives the
        // reveal sequence.
        DebugShaderConfig[] allConfigs = new DebugShaderConfig[allShaders.Count];
        for (int i = 0; i < allShaders.Count; i++)
        {
            allConfigs[i] = new DebugShaderConfig();
            allConfigs[i].shader = allShaders[i];
            allConfigs[i].enableRenderer = false;
        }

        // prep
        disableAllRenderers();

        // Renderers are hidden first so the coroutine can show each shader's objects as its turn
        // comes.
        StartCoroutine(coEnableRenderers(allConfigs));

    }

    protected void disableAllRenderers()
    {
        // Finds every active GameObject and disables its Renderer if it has one.
        GameObject[] all = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        Debug.Log("Found total of " + all.Length + " game objects");
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].GetComponent<Renderer>() != null)
            {
                all[i].GetComponent<Renderer>().enabled = false;
            }
        }
    }

    protected IEnumerator coEnableRenderers(DebugShaderConfig[] shaderConfigs)
    {
        foreach (DebugShaderConfig config in shaderConfigs)
        {
            // The object list is fetched again for each shader, so objects that appear during the
            // previous wait are included.
            GameObject[] all = FindObjectsOfType(typeof(GameObject)) as GameObject[];

            print("Enabling shader: " + config.shader.name);
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i].GetComponent<Renderer>() != null)
                {
                    Material[] mats = all[i].GetComponent<Renderer>().sharedMaterials;
                    for (int j = 0; j < mats.Length; j++)
                    {
                        // An object is enabled if any one of its material slots uses the current
                        // shader. Enabled renderers are never turned back off, so each step adds
                        // to the ones before.
                        if (mats[j] != null && mats[j].shader == config.shader)
                        {
                            all[i].GetComponent<Renderer>().enabled = true;
                        }
                    }
                }
            }

            // When WarmupCam.instance is null, warm-up is skipped and only the wait follows.
            if (WarmupCam.instance != null)
            {
                WarmupCam.instance.warmUp();
            }

            // Eight seconds per shader; with five distinct shaders the whole sequence takes about
            // forty seconds.
            yield return new WaitForSeconds(8f);
        }
    }
}
