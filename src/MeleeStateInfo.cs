/*
 * Inspector weights of a melee NPC's combat choices: lunge (one attack), flurry (several), defend,
 * and dodge (split between circling left and right, at most once per dodgeMinInterval seconds).
 */
[System.Serializable]
public class MeleeStateInfo
{
	public float lungeWeight;
	public float flurryWeight;
	public float defendWeight;
	public float dodgeWeight;
	public float dodgeMinInterval;
}
