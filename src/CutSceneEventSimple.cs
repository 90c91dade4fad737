/*
 * Base for inspector-placed events. The default createEvent returns null, and callers skip it.
 */
using UnityEngine;

[AddComponentMenu ("CutScenes/CutSceneEventSimple")]
public class CutSceneEventSimple : MonoBehaviour {


	public CutSceneEventSimple() {
	}
	
	public virtual CutSceneEvent createEvent() {
		return null;
	}
}
