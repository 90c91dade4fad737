using UnityEngine;

// Material Def for original model's material(s)
public class MaterialDef {

	public string matName;
	public int index;

	public MaterialDef(string matName, int index) {
		this.matName = matName;
		this.index = index;
	}

}
