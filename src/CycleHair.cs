public class CycleHair : SimpleEventHandler
{
	public bool cycleForward = true;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (this.cycleForward)
		{
			this.nextHair();
		}
		else
		{
			this.prevHair();
		}
	}

	protected void nextHair()
	{
		int num = GameActorPlayer.instance.getCustomHairIndex();
		num++;
		if (num > GameModel.CUSTOM_HAIR.Length - 1)
		{
			num = 0;
		}
		GameActorPlayer.instance.setCustomHair(num);
	}

	protected void prevHair()
	{
		int num = GameActorPlayer.instance.getCustomHairIndex();
		num--;
		if (num < 0)
		{
			num = GameModel.CUSTOM_HAIR.Length - 1;
		}
		GameActorPlayer.instance.setCustomHair(num);
	}
}
