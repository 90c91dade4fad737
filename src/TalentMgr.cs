/*
 * Tracks the talents one actor owns, each as a definition plus a rank that indexes its
 * definition's levels. getModifyValue supplies attribute modifiers by summing passive effects of
 * each talent's current level. Talents can be added at rank 0 and ranked up, and
 * canIncreaseTalentRank checks for a higher level. saveData and loadData persist unspent points
 * and each talent under indexed keys in a DataTable.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalentMgr : MonoBehaviour, AttributeModifier {

	public static string PROP_TALENT_POINTS_TO_SPEND = "TalentPointsToSpend";

	public static string PROP_TALENT_COUNT = "TalentCount";

	/// <summary>
	/// Only saved and loaded here; nothing in this class spends or awards points.
	/// </summary>
	public int talentPointsToSpend = 0;

	protected float valScratch = 0;

	protected List<TalentInstance> talents = new List<TalentInstance>();

	// Use this for initialization
	void Start () {
	
	}

	public float getModifyValue(Attribute.AttributeId attId) {
		valScratch = 0;
		foreach (TalentInstance ti in talents) {
			// The rank indexes talentLevels directly, so rank 0 is the first level.
			foreach (TalentEffect te in ti.def.talentLevels[ti.rank].listTalentEffects) {
				// Only levels that are not activatable count. Two passive talents each adding 5 to
				// the same attribute give 10.
				if (te.attId == attId && !ti.def.talentLevels[ti.rank].isActivatable()) {
					valScratch += te.modValue;
				}
			}
		}
		return valScratch;
	}

	public TalentLevel getCurrentTalentLevel(string id) {
		foreach (TalentInstance ti in talents) {
			if (ti.def.id == id) {
				return ti.def.talentLevels[ti.rank];
			}
		}
		return null;
	}


	protected string getDataId(int index, string suffix) {
		// Index 2 with suffix "rank" gives "Talent.2.rank".
		return "Talent."+index+"."+suffix;
	}



	/**
	 * Clear all talents.
	 */
	public void clear() {
		talents.Clear();
	}
	
	public bool hasTalent(string id) {
		if (getTalentInstance(id) == null) {
			return false;
		} else {
			return true;
		}
	}

	public TalentInstance getTalentInstance(string id) {
		foreach (TalentInstance ti in talents) {
			if (ti.def.id == id) {
				return ti;
			}
		}
		return null;
	}

	/**
	 * Add a talent with rank 0, does nothing if talent already exists.
	 * 
	 * <p/>Returns the added / existing TalentInstance.
	 */
	public TalentInstance addTalent(string id) {
		// Lookups are linear by id, so each id is held once.
		if (!hasTalent(id)) {
			TalentDef td = TalentDefMgr.getTalentDef(id);
			TalentInstance ti = new TalentInstance(td);
			talents.Add(ti);
		}
		return getTalentInstance(id);
	}

	public void increaseTalentRank(string id) {
		if (!hasTalent(id)) {
			addTalent(id);
		}
		TalentInstance ti = getTalentInstance(id);
		// No bound is checked here; canIncreaseTalentRank makes that check separately.
		ti.rank++;
	}

	/**
	 * Check if it is possible to increase a talent rank based on how
	 * many ranks the talent has.
	 */
	public bool canIncreaseTalentRank(string id) {
		// An unowned talent starts at -1, so the next rank is 0. With three levels, rank 2 yields
		// 3, which is refused.
		int rank = -1;
		TalentInstance ti = getTalentInstance(id);
		if (ti != null) {
			rank = ti.rank;
		}
		int newRank = rank+1;
		if (newRank >= TalentDefMgr.getTalentDef(id).talentLevels.Count) {
			return false;
		}
		return true;
	}

	public void saveData(DataTable dt) {
		dt.setInt(PROP_TALENT_POINTS_TO_SPEND, talentPointsToSpend);
		// Entries are written in list order under indices 0 to count-1, matching the loop in
		// loadData.
		dt.setInt(PROP_TALENT_COUNT, talents.Count);
		int i = 0;
		foreach (TalentInstance ti in talents) {
			dt.setString(getDataId(i, "id"), ti.def.id);
			dt.setInt(getDataId(i, "rank"), ti.rank);
			i++;
		}
	}

	public void loadData(DataTable dt) {
		talentPointsToSpend = dt.getInt(PROP_TALENT_POINTS_TO_SPEND);
		// A missing count reads as 0, so nothing is loaded.
		int count = dt.getInt(PROP_TALENT_COUNT, 0);
		for (int i = 0; i < count; i++) {
			string id = dt.getString(getDataId(i, "id"));
			int rank = dt.getInt(getDataId(i, "rank"));
			// Existing talents are not cleared; loaded ids merge by id, and a repeated id keeps
			// its last saved rank.
			TalentInstance ti = addTalent(id);
			ti.rank=rank;

		}
	}
}
