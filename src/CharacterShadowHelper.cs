using UnityEngine;

/// <summary>
/// forwards the camera's pre-cull and post-render callbacks to the CharacterShadow on the parent.
/// </summary>
[AddComponentMenu("")]
public class CharacterShadowHelper : MonoBehaviour {

	void OnPreCull () {
		CharacterShadow css = (CharacterShadow)transform.parent.GetComponent(typeof(CharacterShadow));
		css.OnPreCull();
	}

	void OnPostRender () {
		CharacterShadow css = (CharacterShadow)transform.parent.GetComponent(typeof(CharacterShadow));
        css.OnPostRender();
	}
}
