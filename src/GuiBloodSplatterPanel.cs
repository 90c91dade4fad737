/// <summary>
/// While the container is enabled, each update schedules hidePanel one second later, and hidePanel
/// hides the container if it is still shown.
/// </summary>
public class GuiBloodSplatterPanel : GameBehaviour
{
	protected SimpleGUIContainer myContainer;

	private void Awake()
	{
		GameMgr.registerGameBehaviour(this, 1f);
		this.myContainer = base.GetComponent<SimpleGUIContainer>();
	}

	public override void onUpdate()
	{
		if (!this.myContainer.isEnabled)
		{
			return;
		}
		base.Invoke("hidePanel", 1f);
	}

	protected void hidePanel()
	{
		if (this.myContainer.isEnabled)
		{
			this.myContainer.hide(false);
		}
	}
}
