/*
 * Data for one effect: id, class name, power range, particles and an optional description. getDesc
 * returns "Unknown Effect" when no description is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectDef
{
	public string id;
	public string className;
	public int minPower;
	public int maxPower;
	public List<ParticleDef> listParticles = new List<ParticleDef>();

	public string desc;

	public EffectDef ( string id, string className ) {
		this.id = id;
		this.className = className;
	}

	public string getDesc() {
		if( desc != null ) {
			return desc;
		}
		return "Unknown Effect";
	}
}
