/*
 * Cycles a profession index through ProfessionInfo.PROFESSIONS and shows the chosen profession's
 * id and description in two text fields. The index is static, so forward and back buttons share
 * one selection.
 */
using UnityEngine;

public class CycleProfession : SimpleEventHandler
{
	public SimpleText textId;

	public SimpleText textDesc;

	public bool cycleForward = true;

	public static int currentProfession;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (this.cycleForward)
		{
			this.nextProfession();
		}
		else
		{
			this.prevProfession();
		}
	}

	protected void nextProfession()
	{
		CycleProfession.currentProfession++;
		if (CycleProfession.currentProfession > ProfessionInfo.PROFESSIONS.Length - 1)
		{
			CycleProfession.currentProfession = 0;
		}
		this.setProfession(CycleProfession.currentProfession);
	}

	protected void prevProfession()
	{
		CycleProfession.currentProfession--;
		if (CycleProfession.currentProfession < 0)
		{
			CycleProfession.currentProfession = ProfessionInfo.PROFESSIONS.Length - 1;
		}
		this.setProfession(CycleProfession.currentProfession);
	}

	public void setProfession(int index)
	{
		// Profession data is loaded before the lookup. The index picks a key from PROFESSIONS, and
		// that key selects the entry in professions.
		ProfessionInfo.loadProfessionInfo();
		CycleProfession.currentProfession = index;
		ProfessionInfo professionInfo = ProfessionInfo.professions[ProfessionInfo.PROFESSIONS[CycleProfession.currentProfession]];
		this.textId.setText(professionInfo.professionId);
		this.textDesc.setText(professionInfo.desc);
	}
}
