/*
 * A single shared yes/no dialog. showConfirmDialog makes only OK and Cancel modal, stores the
 * caller as the handler and writes the caller's data into each button. A button press reaches
 * onEvent, which passes the pressed button to that handler, then hides the tagged dialog elements
 * and clears the modal state. Callers tell the answer apart by the button's elemData1.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiConfirmDialog : SimpleEventHandler
{
	public static string TAG_GUI_CONFIRM = "GuiConfirm";

	public static GuiConfirmDialog instance;

	public SimpleText txtConfirmMsg;

	public SimplePushButton btnOK;

	public SimplePushButton btnCancel;

	public SimpleGUIElement elemBackground;

	protected SimpleEventHandler evtHandler;

	protected List<SimpleGUIElement> modalElements = new List<SimpleGUIElement>();

	private void Awake()
	{
		GuiConfirmDialog.instance = this;
		this.modalElements.Add(this.btnOK);
		this.modalElements.Add(this.btnCancel);
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		// The handler runs before the dialog is hidden and the modal state is cleared.
		this.evtHandler.onEvent(elem);
		SimpleGUI.instance.hideElementsWithTag(GuiConfirmDialog.TAG_GUI_CONFIRM);
		SimpleGUI.instance.clearModal();
	}

	public void showConfirmDialog(SimpleEventHandler evtHandler, bool hideOthers, string msg, string OK_elemData1, string OK_elemData2, string Cancel_elemData1, string Cancel_elemData2, float backgroundAlpha)
	{
		SimpleGUI.instance.setModalElements(this.modalElements);
		this.evtHandler = evtHandler;
		this.txtConfirmMsg.setText(msg);
		this.btnOK.elemData1 = OK_elemData1;
		this.btnOK.elemData2 = OK_elemData2;
		this.btnCancel.elemData1 = Cancel_elemData1;
		this.btnCancel.elemData2 = Cancel_elemData2;
		if (hideOthers)
		{
			SimpleGUI.instance.showOnlyElementsWithTag(GuiConfirmDialog.TAG_GUI_CONFIRM);
		}
		else
		{
			SimpleGUI.instance.showElementsWithTag(GuiConfirmDialog.TAG_GUI_CONFIRM);
		}
	}

	/// <summary>
	/// Works like the other overload, but clears elemData2 and attaches dataObject to both buttons,
	/// so the handler can read it from whichever button was pressed.
	/// </summary>
	public void showConfirmDialog(SimpleEventHandler evtHandler, bool hideOthers, string msg, object dataObject, string OK_elemData1, string Cancel_elemData1, float backgroundAlpha = 1f)
	{
		SimpleGUI.instance.setModalElements(this.modalElements);
		this.evtHandler = evtHandler;
		this.txtConfirmMsg.setText(msg);
		this.btnOK.elemData1 = OK_elemData1;
		this.btnOK.elemData2 = string.Empty;
		this.btnOK.setDataObject(dataObject);
		this.btnCancel.elemData1 = Cancel_elemData1;
		this.btnCancel.elemData2 = string.Empty;
		this.btnCancel.setDataObject(dataObject);
		if (hideOthers)
		{
			SimpleGUI.instance.showOnlyElementsWithTag(GuiConfirmDialog.TAG_GUI_CONFIRM);
		}
		else
		{
			SimpleGUI.instance.showElementsWithTag(GuiConfirmDialog.TAG_GUI_CONFIRM);
		}
	}

	public void hide()
	{
		SimpleGUI.instance.hideElementsWithTag(GuiConfirmDialog.TAG_GUI_CONFIRM);
		SimpleGUI.instance.clearModal();
	}

	public bool isDialogEnabled()
	{
		// The message text's enabled state stands for the whole dialog's visibility.
		return this.txtConfirmMsg.isEnabled;
	}
}
