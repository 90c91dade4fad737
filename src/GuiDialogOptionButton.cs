/// <summary>
/// Passes the button's attached DialogOption to the shared dialog option panel.
/// </summary>
public class GuiDialogOptionButton : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		DialogOption option = (DialogOption)elem.getDataObject();
		GuiDialogOptionPanel.instance.onSelectDialogOption(option);
	}
}
