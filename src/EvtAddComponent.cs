/*
 * Cutscene event that finds a scene object by name and adds a component named by a string if the
 * object has none of that name yet. It completes whether or not anything was added or found.
 */
using UnityEngine;

public class EvtAddComponent : CutSceneEvent
{
    protected string objName;
    protected string compName;
 
    public static EvtAddComponent create(string objName, string compName)
    {
        EvtAddComponent evt = (EvtAddComponent)ScriptableObject.CreateInstance(typeof(EvtAddComponent));
        evt.objName = objName;
        evt.compName = compName;
        return evt;
    }

    public override void onActivate(CutScene cs)
    {       
        GameObject obj = GameObject.Find(objName);

        if (obj != null)
        {
            Component comp = obj.GetComponent(compName);
            // The name is tried as given first, then as a UnityEngine-namespace type in the
            // assembly that defines Component.
            System.Type compType = System.Type.GetType(compName) ?? typeof(Component).Assembly.GetType("UnityEngine." + compName);
            if (comp == null && compType != null)
            {
                obj.AddComponent(compType);
            }
        }

        setComplete();
    }
}
