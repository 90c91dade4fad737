/*
 * Shows the dialog choices whose conditions currently hold as pooled push buttons, plus optional
 * Bye, Trade and Train action elements, and carries out a choice when one is selected. A caller
 * sets the dialog with setCurrentDialogDef and the listener and flags with configure. When the
 * container is about to show, refreshContents rebuilds the buttons, and the panel's vertical
 * position is then set from how many were added. Selecting an option runs each action's
 * processAction, tells the listener, then runs each action's postProcessAction. isDone and
 * optionSelected are the state others can poll; reset and setCurrentDialogDef clear both.
 */
using UnityEngine;

public class GuiDialogOptionPanel : SimpleEventHandler, ContainerListener, DialogOptionListener
{
	public static GuiDialogOptionPanel instance;
	
	public SimpleGUIContainer panelDialogActions;
	public SimpleGUIElement elemBye;
	public SimpleGUIElement elemTrade;
	public SimpleGUIElement elemTrain;
	
	public GUIEffect btnEffectActivate;
	public GUIEffect btnEffectDeactivate;
	public GUIEffect btnEffectReleased;
	
	public DialogOption optionSelected;
	public bool isDone = false;
	
	protected DialogDef currentDialogDef;
	protected SimpleGUIContainer myContainer;
	protected bool enableTrade = false;
	protected bool enableTrain = false;
	protected bool enableBye = false;
	
	protected int currentIndex = 0;
	
	protected DialogOptionListener optionListener;
	
	// Use this for initialization
	void Start () {
		instance = this;
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		myContainer.setContainerListener(this);
	}
	public void preShowContents(SimpleGUIContainer container){
		refreshContents();
		// This raises the panel as options are added: with 3 options currentIndex is 3, so
		// relPos.y becomes 1 - 0.36 = 0.64. refreshContents has to run first so that currentIndex
		// holds the new count.
		myContainer.relPos = new Vector2(myContainer.relPos.x, 1-(currentIndex*0.12f));
	}
	public void selectionChanged(SimpleGUIContainer container){}
	
	public void preHideContents(SimpleGUIContainer container){}
	public void postShowContents(SimpleGUIContainer container){}
	
	public override void onEvent (SimpleGUIElement elem)
	{
		if (optionListener != null)
		{
			// The listener's return value becomes isDone, so a listener that returns true makes
			// onSelectDialogOption ignore later selections.
			isDone = optionListener.onGUIEvent(elem);
		}
	}
	
	public bool onGUIEvent(SimpleGUIElement elem)
	{
		return false;
	}
	
	//--- Selection Implementation for listeners
	public void onSelectDialogOption(DialogOption option)
	{
		// After one choice, further selections are ignored until reset or setCurrentDialogDef
		// clears isDone.
		if (isDone) return;
		
		foreach (ActionDef action in option.listActions)
		{
			if (action.isConditionsMet())
			{
				// A false return from processAction skips the option's remaining actions.
				if (! action.processAction(CutScene.currentCutScene)) break;
			}
		}
		
		optionSelected = option;
		isDone = true;
		
		print("Selected option: " + option.getText());
		
		if (optionListener != null)
		{
			optionListener.onSelectDialogOption(option);
		}
		
		// Post-processing runs only after the listener has been told, in the same list order, and
		// stops at the first false return.
		foreach (ActionDef action in option.listActions) 
		{
			if (action.isConditionsMet())
			{
				if (! action.postProcessAction(CutScene.currentCutScene)) break;
			}
		}
	}
	
	public void setCurrentDialogDef(DialogDef def)
	{
		optionSelected = null; 
		isDone = false;
		currentDialogDef = def;
	}
	
	public void configure(DialogOptionListener listener, bool showTrade, bool showTrain, bool showBye)
	{
		optionListener = listener;
		enableTrade = showTrade;
		enableTrain = showTrain;
		enableBye = showBye;
	}
	
	public void setEnableBye(bool b)
	{
		enableBye = b;
	}
	
	public bool isByeEnabled()
	{
		return enableBye;
	}
	
	public void refreshContents()
	{
		reset();
		if (currentDialogDef != null)
		{
			foreach (DialogOption option in currentDialogDef.dialogOptions)
			{
				if (option.isConditionsMet())
				{
					addOption(option);
				}
			}
		}
		
		// Old action elements are cleared before only the enabled ones are added back, so turning
		// a flag off takes effect on the next refresh.
		panelDialogActions.clearChildren(true, SimpleGUI.instance.transform);
		// this queues but does not setup the children
		if (enableBye)
		{
			panelDialogActions.addChildElement(elemBye);
		}
		if (enableTrade)
		{
			panelDialogActions.addChildElement(elemTrade);
		}
		if (enableTrain)
		{
			panelDialogActions.addChildElement(elemTrain);
		}
		panelDialogActions.show(true);
		panelDialogActions.layout();
		myContainer.layout();
	}
	
	protected SimplePushButton getNextButton()
	{
		return (SimplePushButton)myContainer.getGuiPoolElement();
	}
	
	protected void reset()
	{
		optionSelected = null;
		isDone = false;
		
		currentIndex = 0;
		myContainer.resetGuiPool();
	}
	
	protected void addOption(DialogOption option)
	{
		SimplePushButton btn = getNextButton();
		btn.setLabelText(option.getText() + option.getActionText());
		btn.elemData1 = "DialogOption";
		btn.setDataObject(option);
		// Buttons are numbered in the order their options appear in the dialog definition.
		btn.containerOrder = currentIndex;
		btn.effectActivated = btnEffectActivate;
		btn.effectDeactivated = btnEffectDeactivate;
		btn.effectReleased = btnEffectReleased;
		currentIndex++;
	}
}
