/// <summary>
/// Steps the player's face forward or backward through GameModel.FACE_TEXTURES, as chosen by
/// cycleForward, wrapping at either end.
/// </summary>
public class CycleFace : SimpleEventHandler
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
		int faceIndex = GameActorPlayer.instance.getFace();
		faceIndex++;
		if (faceIndex > GameModel.FACE_TEXTURES.Length - 1)
		{
			faceIndex = 0;
		}
		GameActorPlayer.instance.setFace(faceIndex);
	}

	protected void prev()
	{
		int faceIndex = GameActorPlayer.instance.getFace();
		faceIndex--;
		// Stepping back from index 0 wraps to the last face texture.
		if (faceIndex < 0)
		{
			faceIndex = GameModel.FACE_TEXTURES.Length - 1;
		}
		GameActorPlayer.instance.setFace(faceIndex);
	}
}
