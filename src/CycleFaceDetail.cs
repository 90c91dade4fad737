/// <summary>
/// Cycles the player's face detail index through GameModel.FACE_DETAIL_TEXTURES, forward or back as
/// chosen by cycleForward, wrapping at both ends.
/// </summary>
public class CycleFaceDetail : SimpleEventHandler
{
	public bool cycleForward = true;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (this.cycleForward)
		{
			this.next();
		}
		else
		{
			this.prev();
		}
	}

	protected void next()
	{
		// Each step starts from the player's current index, not a stored copy, so separate forward
		// and back buttons stay in step.
		int detailIndex = GameActorPlayer.instance.getFaceDetailIndex();
		detailIndex++;
		if (detailIndex > GameModel.FACE_DETAIL_TEXTURES.Length - 1)
		{
			detailIndex = 0;
		}
		GameActorPlayer.instance.setFaceDetail(detailIndex);
	}

	protected void prev()
	{
		int detailIndex = GameActorPlayer.instance.getFaceDetailIndex();
		detailIndex--;
		if (detailIndex < 0)
		{
			detailIndex = GameModel.FACE_DETAIL_TEXTURES.Length - 1;
		}
		GameActorPlayer.instance.setFaceDetail(detailIndex);
	}
}
