/// <summary>
/// Steps the player's custom beard forward or backward through GameModel.CUSTOM_BEARDS, as chosen
/// by cycleForward, wrapping at both ends.
/// </summary>
public class CycleBeard : SimpleEventHandler
{
	public bool cycleForward = true;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (this.cycleForward)
		{
			this.nextBeard();
		}
		else
		{
			this.prevBeard();
		}
	}

	protected void nextBeard()
	{
		int beardIndex = GameActorPlayer.instance.getCustomBeardIndex();
		beardIndex++;
		// With four beards, index 3 becomes 4, which passes the end and resets to 0.
		if (beardIndex > GameModel.CUSTOM_BEARDS.Length - 1)
		{
			beardIndex = 0;
		}
		GameActorPlayer.instance.setCustomBeard(beardIndex);
	}

	protected void prevBeard()
	{
		int beardIndex = GameActorPlayer.instance.getCustomBeardIndex();
		beardIndex--;
		if (beardIndex < 0)
		{
			beardIndex = GameModel.CUSTOM_BEARDS.Length - 1;
		}
		GameActorPlayer.instance.setCustomBeard(beardIndex);
	}
}
