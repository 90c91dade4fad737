/*
 * A character's copy of a talent: its definition, a rank starting at -1 and a ready time.
 */
using UnityEngine;

public class TalentInstance {
	public TalentDef def;
	public int rank;
	public float timeReady;

	public TalentInstance(TalentDef def) {
		this.def = def;
		this.rank = -1;
	}
}
