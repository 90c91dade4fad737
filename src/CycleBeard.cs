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
		int num = GameActorPlayer.instance.getCustomBeardIndex();
		num++;
		if (num > GameModel.CUSTOM_BEARDS.Length - 1)
		{
			num = 0;
		}
		GameActorPlayer.instance.setCustomBeard(num);
	}

	protected void prevBeard()
	{
		int num = GameActorPlayer.instance.getCustomBeardIndex();
		num--;
		if (num < 0)
		{
			num = GameModel.CUSTOM_BEARDS.Length - 1;
		}
		GameActorPlayer.instance.setCustomBeard(num);
	}
}
