/*
 * Adds damage bonuses for melee and ranged attacks only: the owner's power-attack modifier while
 * its bonus time has not passed, plus a flat 100 while sneaking. Every other attribute gets 0.
 */
using System;
using UnityEngine;

public class ActorAttributeModifier : AttributeModifier 
{
	protected GameActor actor;

	public ActorAttributeModifier( GameActor actor )
	{
		this.actor = actor;
	}

	protected float scratchMod;

	public float getModifyValue( Attribute.AttributeId attId )
	{
		scratchMod = 0;

		if( attId == Attribute.AttributeId.MELEE_DAMAGE_BONUS || 
			attId == Attribute.AttributeId.RANGE_DAMAGE_BONUS )
		{
			if( Time.time < actor.timePowerAttackBonus )
			{
				scratchMod += actor.powerAttackAttMod;
			}

			if( actor.isSneaking )
			{
				scratchMod += 100f;
			}
		}

		return scratchMod;
	}
}
