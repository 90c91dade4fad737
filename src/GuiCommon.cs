/// <summary>
/// Shared tag names for the menu-tab, quest and quest-step GUI elements.
/// </summary>
public class GuiCommon
{
	public static string TAG_GUI_MENU_TABS = "GuiMenuTabs";

	public static string TAG_GUI_QUESTS = "GuiQuests";

	public static string TAG_GUI_QUEST_STEPS = "GuiQuestSteps";
}
