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
		int num = GameActorPlayer.instance.getFaceDetailIndex();
		num++;
		if (num > GameModel.FACE_DETAIL_TEXTURES.Length - 1)
		{
			num = 0;
		}
	}

	protected void prev()
	{
		int num = GameActorPlayer.instance.getFaceDetailIndex();
		num--;
		if (num < 0)
		{
			num = GameModel.FACE_DETAIL_TEXTURES.Length - 1;
		}
	}
}
