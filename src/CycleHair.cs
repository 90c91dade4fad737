/// <summary>
/// Steps the player's custom hair index forward or backward through GameModel.CUSTOM_HAIR, as
/// chosen by cycleForward, wrapping around.
/// </summary>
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
		int hairIndex = GameActorPlayer.instance.getCustomHairIndex();
		hairIndex++;
		// With three hair options, index 2 steps to 3, which exceeds 2 and resets to 0.
		if (hairIndex > GameModel.CUSTOM_HAIR.Length - 1)
		{
			hairIndex = 0;
		}
		GameActorPlayer.instance.setCustomHair(hairIndex);
	}

	protected void prevHair()
	{
		int hairIndex = GameActorPlayer.instance.getCustomHairIndex();
		hairIndex--;
		if (hairIndex < 0)
		{
			hairIndex = GameModel.CUSTOM_HAIR.Length - 1;
		}
		GameActorPlayer.instance.setCustomHair(hairIndex);
	}
}
