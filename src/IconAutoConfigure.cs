using UnityEngine;

//base for any class that needs to identify a required icon for itself
//configures simpleGuiMesh
public class IconAutoConfigure : MonoBehaviour {
	public int iconId;
	public IconConfigMgr iconConfig;
	
	void Start () {
		if (iconConfig == null) {
			iconConfig = MyGameMgr.gameIconMgr;
		}
		var mesh = GetComponent<SimpleGUIMesh>();
		if (mesh != null) {
			iconConfig.configure(mesh, iconId);
		}
	}
}
