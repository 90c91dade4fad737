/*
 * Pairs a shader with an enableRenderer flag, serializable so Unity stores it and shows it in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class DebugShaderConfig
{
    public Shader shader;
    public bool enableRenderer = true;
}
