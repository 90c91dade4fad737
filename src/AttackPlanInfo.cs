/*
 * Keeps an ordered list of attacking actors with no duplicates. An actor's index in the list is
 * its attack position slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackPlanInfo  
{
    public List<GameActor> listAttackers = new List<GameActor>();

	public void reset()
    {
        listAttackers.Clear();
    }
    public void addAttacker(GameActor actor)
    {
        // Duplicates are ignored, so an attacker keeps its original slot.
        if(listAttackers.Contains(actor))
            return;
        listAttackers.Add(actor);
    }
    public int getAttackPositionIndex(GameActor actor)
    {
        // Returns -1 for an actor not in the list.
        return listAttackers.IndexOf(actor);
    }
    public int getNumAttackers()
    {
        return listAttackers.Count;
    }
}
