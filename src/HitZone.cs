/*
 * Marks a collider region with an armor factor, defaulting to 1.
 */
using UnityEngine;

public class HitZone : MonoBehaviour {

	public float armorFactor = 1;

}
