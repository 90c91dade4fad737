using System;
using System.Xml;
using System.IO;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Unity component whose Awake builds every data definition set; the public static parse methods
/// each read one XML string with a forward-only XmlReader and register the objects they build with
/// the matching definition manager.
/// </summary>
public class DefinitionLoader : MonoBehaviour
{
	/// <summary>
	/// Unity calls Awake once when the component is created; in the editor the file manager's
	/// directories are set up before any resource file is read.
	/// </summary>
	private void Awake()
	{
		if(Application.isEditor)
		{
			FileMgr.initDirectories();
		}
		loadDefinitions();
	}
	
	/// <summary>
	/// Runs category after category: each manager is cleared, then every entry of its resourceFiles
	/// array is fetched as text and handed to the matching parser. Categories load in a fixed
	/// order, so later steps such as loot verification and dialog option linking run only after the
	/// data they follow has been parsed. Loading is synchronous, and an exception from any parser
	/// stops the remaining categories.
	/// </summary>
	public static void loadDefinitions()
	{
		// realtimeSinceStartup ignores time scale, so the difference logged at the end is
		// wall-clock seconds spent loading.
		float sastartTime = Time.realtimeSinceStartup;
		
		// The data channel is raised to DEBUG so the per-file start and finish messages below are
		// written, combat logging is silenced, and console output is switched on for the rest of
		// the run.
		LogMgr.setLogLevel(MyGameMgr.LOG_DATA, LogMgr.LogLevel.DEBUG);
		LogMgr.setLogLevel(MyGameMgr.LOG_COMBAT, LogMgr.LogLevel.NONE);
		LogMgr.enableLogToConsole = true;
		
		LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading data defintions...");
		
		// Clearing comes before parsing in every category, so calling loadDefinitions a second
		// time rebuilds each set from its files instead of parsing on top of the earlier entries.
		ItemDefMgr.clearDefs();
		// One counter is shared by all loops; each for statement resets it to zero.
		int i;
		for(i = 0; i < ItemDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading item definitions: " + ItemDefMgr.resourceFiles[i]);
			// The whole file is read into one string and parsed as a single XML document.
			parseItemXML(FileMgr.getResourceDataString(ItemDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading item definitions: " + ItemDefMgr.resourceFiles[i]);
		}
		
		LootDefMgr.clearDefs();
		
		// Custom loot definitions are created after the clear and before any loot file is parsed.
		LootDefMgr.createCustomLootDefs();
		
		for(i = 0; i < LootDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading loot definitions: " + LootDefMgr.resourceFiles[i]);
			parseLootXML(FileMgr.getResourceDataString(LootDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading loot definitions: " + LootDefMgr.resourceFiles[i]);
		}
		
		// Verification runs only after both item and loot files are loaded. On failure the error
		// is logged and Debug.Break pauses play in the editor; loading of the remaining categories
		// continues either way.
		if(LootDefMgr.verifyLootItems() == false)
		{
			Debug.LogError("Failed to verify loot items!");
			Debug.Break();
		}
		
		NpcDefMgr.clearDefs();
		for(i = 0; i < NpcDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading npc definitions: " + NpcDefMgr.resourceFiles[i]);
			parseNpcXML(FileMgr.getResourceDataString(NpcDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading npc definitions: " + NpcDefMgr.resourceFiles[i]);
		}
		
		DialogDefMgr.clearDefs();
		for(i = 0; i < DialogDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading dialog definitions: " + DialogDefMgr.resourceFiles[i]);
			parseDialogXML(FileMgr.getResourceDataString(DialogDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading npc definitions: " + DialogDefMgr.resourceFiles[i]);
		}
		// Called once, after every dialog file has been parsed, rather than after each file.
		DialogDefMgr.addDialogOptionLinks();
		
		ActorModelDefMgr.clearDefs();
		for(i = 0; i < ActorModelDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading actor model definitions: " + ActorModelDefMgr.resourceFiles[i]);
			parseActorModelXML(FileMgr.getResourceDataString(ActorModelDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading actor model definitions: " + ActorModelDefMgr.resourceFiles[i]);
		}
		
		LocationDefMgr.clearDefs();
		for(i = 0; i < LocationDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading locations definitions: " + LocationDefMgr.resourceFiles[i]);
			parseLocationXML(FileMgr.getResourceDataString(LocationDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading location definitions: " + LocationDefMgr.resourceFiles[i]);
		}
		
		GameFlagDefMgr.clearDefs();
		for(i = 0; i < GameFlagDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading game flag definitions: " + GameFlagDefMgr.resourceFiles[i]);
			parseGameFlagXML(FileMgr.getResourceDataString(GameFlagDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading game flag definitions: " + GameFlagDefMgr.resourceFiles[i]);
		}
		
		JournalEntryDefMgr.clearDefs();
		for(i = 0; i < JournalEntryDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading journal entry definitions: " + JournalEntryDefMgr.resourceFiles[i]);
			parseJournalEntryXML(FileMgr.getResourceDataString(JournalEntryDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading journal entry definitions: " + JournalEntryDefMgr.resourceFiles[i]);
		}
		
		QuestDefMgr.clearDefs();
		for(i = 0; i < QuestDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading quest definitions: " + QuestDefMgr.resourceFiles[i]);
			parseQuestXML(FileMgr.getResourceDataString(QuestDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading quest definitions: " + QuestDefMgr.resourceFiles[i]);
		}
		
		EffectDefMgr.clearDefs();
		for(i = 0; i < EffectDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading effect definitions: " + EffectDefMgr.resourceFiles[i]);
			parseEffectXML(FileMgr.getResourceDataString(EffectDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading effect definitions: " + EffectDefMgr.resourceFiles[i]);
		}
		
		TalentDefMgr.clearDefs();
		for(i = 0; i < TalentDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading talent definitions: " + TalentDefMgr.resourceFiles[i]);
			parseTalentXML(FileMgr.getResourceDataString(TalentDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading talent definitions: " + TalentDefMgr.resourceFiles[i]);
		}

		ClassDefMgr.clearDefs();
		for(i = 0; i < ClassDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading class definitions: " + ClassDefMgr.resourceFiles[i]);
			parseClassXML(FileMgr.getResourceDataString(ClassDefMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading class definitions: " + ClassDefMgr.resourceFiles[i]);
		}

		GameTextMgr.clearDefs();
		for(i = 0; i < GameTextMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading game text definitions: " + GameTextMgr.resourceFiles[i]);
			parseGameTextXML(FileMgr.getResourceDataString(GameTextMgr.resourceFiles[i]));
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading game text definitions: " + GameTextMgr.resourceFiles[i]);
		}
		
		// Logged at DEFAULT level so the total time appears even when the per-file DEBUG messages
		// are filtered out.
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "Total Data Defintion Load Time: " + (Time.realtimeSinceStartup - sastartTime));
	}

	/// <summary>
	/// Builds item definitions from one XML chunk. ItemGeneric, ItemWeapon and ItemArmor each start
	/// a new definition that is registered at once. Prefab, AttEffect, Material and UseEffect
	/// attach to the most recently started item, so they must come after an item element in
	/// document order. End tags are ignored, so nesting is not checked and attachment depends only
	/// on order.
	/// </summary>
	public static void parseItemXML(string xmlChunk)
	{
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);		
		ItemDef currentItemDef = null;
		// Read visits every node. IsStartElement skips whitespace and comments and then accepts
		// opening or self-closing tags, so end tags and text fall through.
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "ItemGeneric":
					// id and name are passed as raw attribute strings, which are null when absent.
					// type and grade go through the ItemDef converters.
					currentItemDef = new ItemDef(xmlReader["id"], xmlReader["name"], ItemDef.convertItemType(xmlReader["type"]), ItemDef.convertItemGrade(xmlReader["grade"]));				
					// Each getAttValue overload is chosen by the type of its default. 0f picks the
					// float parser, -1 or 0 the int parser, and null, which only a string
					// parameter accepts, the raw string version.
					currentItemDef.power = getAttValue(xmlReader, "power", 0f);
					currentItemDef.variance = getAttValue(xmlReader, "variance", 0f);
					currentItemDef.weight = getAttValue(xmlReader, "weight", 0f);
					currentItemDef.questId = getAttValue(xmlReader, "quest", null);
					currentItemDef.charges = getAttValue(xmlReader, "charges", -1);
					currentItemDef.iconId = getAttValue(xmlReader, "icon", -1);
					currentItemDef.animGroupName = getAttValue(xmlReader, "animGroup", null);
					currentItemDef.data = getAttValue(xmlReader, "data", null);
					currentItemDef.myGoldValue = getAttValue(xmlReader, "value", 0);
					currentItemDef.enhancementSlots = getAttValue(xmlReader, "enhanceSlots", 0);
					currentItemDef.stackSize = getAttValue(xmlReader, "stackSize", 1);
					// Stackable items never keep enhancement slots. With stackSize="20" and
					// enhanceSlots="2", enhancementSlots ends at 0.
					if(currentItemDef.stackSize > 1)
					{
						currentItemDef.enhancementSlots = 0;
					}					
					// The skill attribute is optional here, so attId keeps its constructor value
					// when it is missing.
					if(hasAttribute(xmlReader, "skill") == true)
					{
						currentItemDef.attId = Attribute.convertAttributeId(xmlReader["skill"]);
					}
					if(hasAttribute(xmlReader, "gui"))
					{
						currentItemDef.guiPrefabName = xmlReader["gui"];
					}
					ItemDefMgr.addItemDef(currentItemDef);
					break;
				case "ItemWeapon":
					currentItemDef = new ItemDefWeapon(xmlReader["id"], xmlReader["name"], ItemDef.convertItemType(xmlReader["type"]), ItemDef.convertItemGrade(xmlReader["grade"]), ItemDefWeapon.convertDamageType(xmlReader["damageType"]));
					// Unlike the generic case, power, variance and weight are required for
					// weapons. Single.Parse with the invariant culture reads "1.5" the same on
					// every system locale and throws when the attribute is absent.
					currentItemDef.power = Single.Parse(xmlReader["power"], CultureInfo.InvariantCulture);
					currentItemDef.variance = Single.Parse(xmlReader["variance"], CultureInfo.InvariantCulture);
					currentItemDef.weight = Single.Parse(xmlReader["weight"], CultureInfo.InvariantCulture);
					// Weapons without a range attribute get 2.5.
					currentItemDef.range = getAttValue(xmlReader, "range", 2.5f);
					currentItemDef.enhancementSlots = getAttValue(xmlReader, "enhanceSlots", 0);
					currentItemDef.data = getAttValue(xmlReader, "data", null);
					currentItemDef.questId = getAttValue(xmlReader, "quest", null);
					currentItemDef.myGoldValue = getAttValue(xmlReader, "value", 0);
					currentItemDef.stackSize = getAttValue(xmlReader, "stackSize", 1);
					currentItemDef.techLevel = getAttValue(xmlReader, "techLevel", 1);
					if(hasAttribute(xmlReader, "gui"))
					{
						currentItemDef.guiPrefabName = xmlReader["gui"];
					}
					// The skill attribute is read unconditionally for weapons. attId must be set
					// before the animGroupChain line, because its default depends on it.
					currentItemDef.attId = Attribute.convertAttributeId(xmlReader["skill"]);
					ItemDefWeapon itemDefWeapon = (ItemDefWeapon)currentItemDef;
					itemDefWeapon.energyPerShot = getAttValue(xmlReader, "energy", 0);
					itemDefWeapon.ammoItem = getAttValue(xmlReader, "ammo", null);
					// The default chain is computed from type and attId before the call, even when
					// an animGroupChain attribute is present and the computed value goes unused.
					itemDefWeapon.animGroupChain = getAttValue(xmlReader, "animGroupChain", ItemDefWeapon.getDefaultAnimGroupChain(currentItemDef.type, currentItemDef.attId));
					ItemDefMgr.addItemDef(currentItemDef);
					break;
				case "ItemArmor":
					currentItemDef = new ItemDefArmor(xmlReader["id"], xmlReader["name"], ItemDef.convertItemType(xmlReader["type"]), ItemDef.convertItemGrade(xmlReader["grade"]));
					currentItemDef.power = Single.Parse(xmlReader["power"], CultureInfo.InvariantCulture);
					// Armor variance is fixed at 1; a variance attribute on ItemArmor is not read.
					currentItemDef.variance = 1;
					currentItemDef.weight = Single.Parse(xmlReader["weight"], CultureInfo.InvariantCulture);
					currentItemDef.questId = getAttValue(xmlReader, "quest", null);
					currentItemDef.myGoldValue = getAttValue(xmlReader, "value", 0);
					currentItemDef.data = getAttValue(xmlReader, "data", null);
					currentItemDef.enhancementSlots = getAttValue(xmlReader, "enhanceSlots", 0);
					if(hasAttribute(xmlReader, "gui"))
					{
						currentItemDef.guiPrefabName = xmlReader["gui"];
					}
					ItemDefMgr.addItemDef(currentItemDef);
					break;
				case "Prefab":
					// Uses the item most recently created by one of the three item cases.
					currentItemDef.addPrefabDef(xmlReader["name"], xmlReader["mount"]);
					break;
				case "AttEffect":
					// The effect value is read as a float and defaults to 0 when absent.
					currentItemDef.addAttributEffect(Attribute.convertAttributeId(xmlReader["att"]), getAttValue(xmlReader, "value", 0f));
					break;
				case "Material":
					currentItemDef.addMaterialDef(xmlReader["name"], getAttValue(xmlReader, "index", 0));
					break;
				case "UseEffect":
					// addUseEffect returns the new UseEffect, which is then filled in from the
					// element's attributes. A missing duration leaves -1.
					UseEffect useEffect = currentItemDef.addUseEffect(xmlReader["effectId"], getAttValue(xmlReader, "effectLevel", 1));
					useEffect.desc = getAttValue(xmlReader, "desc", null);
					useEffect.duration = getAttValue(xmlReader, "duration", -1f);
					useEffect.fData = getAttValue(xmlReader, "fdata", 0f);
					useEffect.nData = getAttValue(xmlReader, "ndata", 0);
					useEffect.sData = getAttValue(xmlReader, "sdata", null);
					break;
				}
			}
		}		
	}		
	
	/// <summary>
	/// The structure is Loot, then LootSlot, then LootItem, linked only by document order: each
	/// slot joins the latest Loot, and each LootItem id joins the latest slot.
	/// </summary>
	public static void parseLootXML(string xmlChunk)
	{
		// Loads all loot data from one xml chunk, the xml chunk should be the contents of one .xml file
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		LootDef currentLootDef = null;
		LootItemDef currentLootItemDef = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "Loot":
					// A Loot element without minGold and maxGold gets 0 for both.
					currentLootDef = new LootDef(xmlReader["id"], getAttValue(xmlReader, "minGold", 0), getAttValue(xmlReader, "maxGold", 0));					
					LootDefMgr.addLootDef(currentLootDef);
					break;
				case "LootSlot":
					currentLootItemDef = new LootItemDef();
					// A slot without attributes gets percent 100 and quantity 1.
					currentLootItemDef.percentChance = getAttValue(xmlReader, "percent", 100);
					currentLootItemDef.quantity = getAttValue(xmlReader, "quantity", 1);
					currentLootDef.addLootItemDef(currentLootItemDef);					
					break;
				case "LootItem":
					currentLootItemDef.addItemDefId(xmlReader["itemId"]);
					break;
				}
			}
		}		
	}
	
	/// <summary>
	/// Builds nested dialogs. A Dialog holds Sections and Options, and an Option may hold a further
	/// Dialog that becomes its child. Unlike most parsers here, end tags are handled too. Closing
	/// an Option returns to the option's parentDialogDef, and closing a Dialog returns to its
	/// parentDialogOption, so the current context climbs back out of the nesting. End-tag handling
	/// works only for elements written with a separate closing tag, because a self-closing element
	/// produces no end node.
	/// </summary>
	public static void parseDialogXML(string xmlChunk)
	{
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		DialogDef currentDialogDef = null;
		DialogSection currentDialogSection = null;
		DialogOption currentDialogOption = null;
		ConditionDef currentConditionDef = null;
		ActionDef currentActionDef = null;
		ConditionalDataDef currentConditionalDataDef = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "Dialog":
					// A missing id gives null. Every dialog, nested or not, is registered with the
					// manager.
					currentDialogDef = new DialogDef(getAttValue(xmlReader, "id", null));
					currentDialogDef.optionsLink = getAttValue(xmlReader, "options", null);
					currentDialogDef.enableBye = getAttValue(xmlReader, "enableBye", false);
					currentDialogDef.endDialog = getAttValue(xmlReader, "endDialog", false);
					DialogDefMgr.addDialogDef(currentDialogDef);
					// Non-null only while inside an Option, which makes this dialog that option's
					// child. For a top-level dialog it is null.
					if(currentDialogOption != null)
					{
						currentDialogOption.setChildDialogDef(currentDialogDef);
					}
					break;
				case "Section":
					currentDialogSection = new DialogSection();
					// A missing voiceClip passes an empty string rather than null.
					currentDialogSection.setVoiceClipName(getAttValue(xmlReader, "voiceClip", string.Empty));
					currentDialogSection.emoteGroup = getAttValue(xmlReader, "emoteGroup", GameModel.ANIM_GROUP_EMOTE_DEFAULT);
					currentDialogSection.speakerId = getAttValue(xmlReader, "speaker", null);
					currentDialogDef.addDialogSection(currentDialogSection);
					break;
				case "Text":
					// Text without a Lang attribute is stored under English.
					string langName = getAttValue(xmlReader, "Lang", LanguageConfig.ENGLISH);
					// The inner Read moves onto the text node to take its value, and the outer
					// loop then continues at the Text end tag.
					if(xmlReader.Read())
					{
						// Text belongs to the open Section if there is one, otherwise to the
						// current Option. An Option clears currentDialogSection, so text after it
						// goes to the option.
						if(currentDialogSection == null)
						{
							currentDialogOption.setText(langName, xmlReader.Value.Trim());
						}
						else
						{
							currentDialogSection.setText(langName, xmlReader.Value.Trim());
						}
					}
					break;
				case "Option":
					currentDialogOption = new DialogOption();
					// Clearing the section sends this option's Text elements to the option rather
					// than to the last section.
					currentDialogSection = null;
					currentDialogOption.dialogLinkId = getAttValue(xmlReader, "dialog", null);
					// Conditions that follow now attach to this option, until an Action takes
					// over.
					currentConditionalDataDef = currentDialogOption;
					currentDialogDef.addDialogOption(currentDialogOption);
					break;
				case "Action":
					// Two attribute pairs are accepted. If actionData is present, actionData and
					// actionData2 are used; otherwise sData and sData2. Missing values become
					// empty strings, so <Action actionId="x" sData="y"/> gives ActionDef("x", "y",
					// "").
					if(hasAttribute(xmlReader, "actionData"))
					{
						currentActionDef = new ActionDef(getAttValue(xmlReader, "actionId", string.Empty), getAttValue(xmlReader, "actionData", string.Empty), getAttValue(xmlReader, "actionData2", string.Empty));
					}
					else
					{
						currentActionDef = new ActionDef(getAttValue(xmlReader, "actionId", string.Empty), getAttValue(xmlReader, "sData", string.Empty), getAttValue(xmlReader, "sData2", string.Empty));
					}
					// Conditions inside the action now attach to the action instead of its option.
					currentConditionalDataDef = currentActionDef;
					currentDialogOption.addAction(currentActionDef);
					break;
				case "Condition":
					// A Condition attaches to whichever target is current, the option or an
					// action. Missing sData values become null, a missing nData becomes 0, and
					// testValue defaults to true.
					currentConditionDef = new ConditionDef(ConditionDef.convertConditionType(xmlReader["type"]), getAttValue(xmlReader, "sData", null), getAttValue(xmlReader, "sData2", null), getAttValue(xmlReader, "nData", 0));
					currentConditionDef.setTestValue(getAttValue(xmlReader, "testValue", true));					
					currentConditionalDataDef.addCondition(currentConditionDef);
					break;
				}
			}
			else
			{
				switch(xmlReader.Name)
				{
				case "Option":
					// Steps back out to the dialog that owns this option, so a following Option or
					// Section joins the outer dialog. Tracing <Dialog a><Option><Dialog b/>... the
					// </Option> restores a.
					if(currentDialogOption != null)
					{
						currentDialogDef = currentDialogOption.parentDialogDef;
					}
					currentDialogOption = null;
					break;
				case "Dialog":
					// For a nested dialog this restores its parent option, so the option's later
					// children attach correctly. At top level the option stays null.
					if(currentDialogDef.parentDialogOption != null)
					{
						currentDialogOption = currentDialogDef.parentDialogOption;
					}
					currentDialogDef = null;
					break;
				case "Action":
					// After </Action>, conditions attach to the enclosing option again. A
					// self-closing Action has no end node, so later conditions keep going to that
					// action until the next Option.
					currentConditionalDataDef = currentDialogOption;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Each Npc starts a definition that is registered at once. Att, DialogConfig and
	/// TrainingConfig attach to the latest Npc, while Condition and AutoQuest attach to the latest
	/// DialogConfig, all by document order.
	/// </summary>
	public static void parseNpcXML(string xmlChunk)
	{
		// Loads all npc data from one xml chunk, the xml chunk should be the contents of one .xml file
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		NpcDef currentNpcDef = null;
		DialogConfig currentDialogConfig = null;
		ConditionDef currentConditionDef = null;
		TrainingConfig currentTrainingConfig = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "Npc":
					currentNpcDef = new NpcDef(xmlReader["id"], xmlReader["name"]);
					// minLevel and maxLevel are required and parsed with int.Parse. lootId below
					// is stored as the raw string and is null if absent.
					currentNpcDef.minLevel = int.Parse(xmlReader["minLevel"]);
					currentNpcDef.maxLevel = int.Parse(xmlReader["maxLevel"]);
					currentNpcDef.isUnique = getAttValue(xmlReader, "unique", false);
					currentNpcDef.autoLevelFactor = getAttValue(xmlReader, "autoLevelFactor", 0f);
					currentNpcDef.armor = getAttValue(xmlReader, "armor", 0);
					currentNpcDef.lootId = xmlReader["lootId"];
					NpcDefMgr.addNpcDef(currentNpcDef);
					break;
				case "Att":
					// The Att value is required and must be an integer.
					currentNpcDef.addAttConfig(new AttConfig(Attribute.convertAttributeId(xmlReader["id"]), int.Parse(xmlReader["value"])));
					break;
				case "DialogConfig":
					currentDialogConfig = new DialogConfig(xmlReader["id"]);
					currentNpcDef.addDialogConfig(currentDialogConfig);
					break;
				case "Condition":
					currentConditionDef = new ConditionDef(ConditionDef.convertConditionType(xmlReader["type"]), getAttValue(xmlReader, "sData", null), getAttValue(xmlReader, "sData2", null), getAttValue(xmlReader, "nData", 0));
					currentConditionDef.setTestValue(getAttValue(xmlReader, "testValue", true));					
					currentDialogConfig.addCondition(currentConditionDef);
					break;					
				case "TrainingConfig":
					// Training bounds default to 0 and 50 when min or max is absent.
					currentTrainingConfig = new TrainingConfig(Attribute.convertAttributeId(xmlReader["id"]), getAttValue(xmlReader, "min", 0), getAttValue(xmlReader, "max", 50));					
					currentNpcDef.addTrainingConfig(currentTrainingConfig);
					break;
				case "AutoQuest":
					string autoQuestId = xmlReader["id"];
					// Auto-quest ids are appended in document order to the latest DialogConfig.
					currentDialogConfig.listAutoQuest.Add(autoQuestId);
					break;
				}
			}
		}	
	}
	
	/// <summary>
	/// A Quest holds Steps. JournalText, Condition and Marker attach to the latest Step, and
	/// StartText, ProgressText and EndText append to the latest quest's lists in document order.
	/// </summary>
	public static void parseQuestXML(string xmlChunk)
	{
		// Loads all quest data from one xml chunk, the xml chunk should be the contents of one .xml file
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		QuestDef currentQuestDef = null;
		QuestStep currentQuestStep = null;
		ConditionDef currentConditionDef = null;
		QuestStepMarker currentQuestStepMarker = null;
		// Declared outside the loop and used only by the JournalText case.
		string langName = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "Quest":
					currentQuestDef = new QuestDef(xmlReader["id"], xmlReader["name"]);
					QuestDefMgr.addQuestDef(currentQuestDef);
					break;
				case "Step":
					// The default name is the current count of listSteps, read before this step is
					// added. With two steps already in the list, an unnamed third step is named
					// "2".
					currentQuestStep = new QuestStep(getAttValue(xmlReader, "name", currentQuestDef.listSteps.Count.ToString()));
					currentQuestStep.nextStepName = getAttValue(xmlReader, "nextStep", null);
					currentQuestStep.setGoalText(getAttValue(xmlReader, "goalText", null));
					// Steps advance automatically unless autoAdvance="false".
					currentQuestStep.setAutoAdvance(getAttValue(xmlReader, "autoAdvance", true));
					currentQuestDef.addStep(currentQuestStep);
					break;
				case "JournalText":
					langName = getAttValue(xmlReader, "Lang", LanguageConfig.ENGLISH);
					if(xmlReader.Read())
					{
						currentQuestStep.setJournalText(langName, xmlReader.Value.Trim());
					}
					break;
				case "StartText":
					// StartText, ProgressText and EndText take no Lang attribute; each adds one
					// trimmed string to its list.
					if(xmlReader.Read())
					{
						currentQuestDef.listStartText.Add(xmlReader.Value.Trim());
					}
					break;
				case "ProgressText":
					if(xmlReader.Read())
					{
						currentQuestDef.listProgressText.Add(xmlReader.Value.Trim());
					}
					break;
				case "EndText":
					if(xmlReader.Read())
					{
						currentQuestDef.listEndText.Add(xmlReader.Value.Trim());
					}
					break;
				case "Condition":
					currentConditionDef = new ConditionDef(ConditionDef.convertConditionType(xmlReader["type"]), getAttValue(xmlReader, "sData", null), getAttValue(xmlReader, "sData2", null), getAttValue(xmlReader, "nData", 0));
					currentConditionDef.setTestValue(getAttValue(xmlReader, "testValue", true));					
					currentQuestStep.addCondition(currentConditionDef);
					break;
				case "Marker":
					// A missing scene or object gives null.
					currentQuestStepMarker = new QuestStepMarker(getAttValue(xmlReader, "scene", null), getAttValue(xmlReader, "object", null));
					currentQuestStep.addQuestStepMarker(currentQuestStepMarker);
					break;
				}
			}
		}	
	}
	
	/// <summary>
	/// An ActorModel holds AnimSound and AnimMove entries keyed by name, AnimGroupChains, and
	/// AnimGroups with Anim children. An AnimGroup goes into the open chain if there is one,
	/// otherwise straight onto the model. An Anim joins the latest group. The chain is closed only
	/// by its end tag.
	/// </summary>
	public static void parseActorModelXML(string xmlChunk)
	{
		// Loads actor model data from one xml chunk, the xml chunk should be the contents of one .xml file
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		ActorModelDef currentActorModelDef = null;
		AnimGroup currentAnimGroup = null;
		AnimGroupChain currentAnimGroupChain = null;
		AnimConfig currentAnimConfig = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "ActorModel":
					currentActorModelDef = new ActorModelDef(xmlReader["id"]);
					currentActorModelDef.ragdollDeath = getAttValue(xmlReader, "ragdollDeath", false);
					ActorModelDefMgr.addActorModelDef(currentActorModelDef);
					LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "parsing ActorModelId: "+currentActorModelDef.id);
					break;
				case "AnimSound":
					// The event id is converted from its string name. Missing delay and percent
					// default to 0 and 100.
					AnimSound animSound = new AnimSound(SoundPoolCombatSource.convertEventId(xmlReader["eventId"]), getAttValue(xmlReader, "delay", 0f));
					animSound.percent = getAttValue(xmlReader, "percent", 100);
					currentActorModelDef.addAnimSound(xmlReader["name"], animSound);
					break;
				case "AnimMove":
					// Constructor arguments are speed, duration, dir, jumpPower and delay, each 0
					// when absent.
					AnimMove animMove = new AnimMove(getAttValue(xmlReader, "speed", 0f), getAttValue(xmlReader, "duration", 0f), getAttValue(xmlReader, "dir", 0f), getAttValue(xmlReader, "jumpPower", 0f), getAttValue(xmlReader, "delay", 0f));
					currentActorModelDef.addAnimMove(xmlReader["name"], animMove);
					break;
				case "AnimGroupChain":
					currentAnimGroupChain = new AnimGroupChain(xmlReader["name"]);
					currentActorModelDef.addAnimGroupChain(currentAnimGroupChain);
					// A missing chainResetTime gives 1.
					currentAnimGroupChain.setChainResetTime(getAttValue(xmlReader, "chainResetTime", 1f));
					break;
				case "AnimGroup":
					currentAnimGroup = new AnimGroup(xmlReader["name"]);
					// currentAnimGroupChain is non-null only between a chain's start and end tags.
					if(currentAnimGroupChain == null)
					{
						currentActorModelDef.addAnimGroup(currentAnimGroup);
					}
					else
					{
						currentAnimGroupChain.addAnimGroup(currentAnimGroup);
					}
					// Configured only when the attribute exists, so the 1f fallback is never used
					// here.
					if(hasAttribute(xmlReader, "chainResetTime"))
					{
						currentAnimGroup.configAnimChain(getAttValue(xmlReader, "chainResetTime", 1f));
					}
					break;
				case "Anim":
					currentAnimConfig = new AnimConfig(xmlReader["name"]);
					currentAnimConfig.readyTime = getAttValue(xmlReader, "readyTime", 0f);
					// Missing releaseTime and speed default to 0.3 and 1.
					currentAnimConfig.releaseTime = getAttValue(xmlReader, "releaseTime", 0.3f);
					currentAnimConfig.speed = getAttValue(xmlReader, "speed", 1f);
					// finishTime, resetAnim and dirHit are assigned only when present, so
					// AnimConfig keeps its own initial values otherwise. The fallbacks passed here
					// are never reached.
					if(hasAttribute(xmlReader, "finishTime"))
					{
						currentAnimConfig.finishTime = getAttValue(xmlReader, "finishTime", 0f);
					}
					if(hasAttribute(xmlReader, "resetAnim"))
					{
						currentAnimConfig.resetAnim = getAttValue(xmlReader, "resetAnim", string.Empty);
					}
					if(hasAttribute(xmlReader, "dirHit"))
					{
						currentAnimConfig.dirHit = AnimConfig.convertDirFromString(getAttValue(xmlReader, "dirHit", "RIGHT"));
					}
					currentAnimConfig.shakePower = getAttValue(xmlReader, "shakePower", 0f);
					currentAnimConfig.shakeDuration = getAttValue(xmlReader, "shakeDuration", 0f);
					currentAnimConfig.tag = getAttValue(xmlReader, "tag", string.Empty);
					// The XML attribute is named layer.
					currentAnimConfig.animLayer = getAttValue(xmlReader, "layer", 0);
					currentAnimGroup.listAnimConfig.Add(currentAnimConfig);
					break;
				}
			}
			else
			{
				switch(xmlReader.Name)
				{
				 case "AnimGroupChain":
					// Later AnimGroups in the same model go directly onto the model.
					currentAnimGroupChain = null;
					break;
				}
			}
		}	
	}

	/// <summary>
	/// Each Location takes map coordinates, defaulting to 0, plus optional group, scene and target
	/// object. Name children give per-language names to the latest location.
	/// </summary>
	public static void parseLocationXML(string xmlChunk)
	{
		// Loads locations from one xml chunk, the xml chunk should be the contents of one .xml file
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		LocationDef currentLocationDef = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "Location":
					currentLocationDef = new LocationDef(xmlReader["id"],  getAttValue(xmlReader, "mapX", 0f), getAttValue(xmlReader, "mapY", 0f));
					currentLocationDef.groupId = getAttValue(xmlReader, "group", null);
					currentLocationDef.sceneName = getAttValue(xmlReader, "targetScene", null);
					currentLocationDef.targetObjectName = getAttValue(xmlReader, "targetObjectName", null);
					LocationDefMgr.addLocationDef(currentLocationDef);
					break;
				case "Name":
					string langName = getAttValue(xmlReader, "Lang", LanguageConfig.ENGLISH);
					if(xmlReader.Read())
					{
						currentLocationDef.setText(langName, xmlReader.Value.Trim());
					}
					break;
				}
			}
		}	
	}
	
	/// <summary>
	/// Each GameFlag is registered by id, and its Name children give per-language names to the
	/// latest flag.
	/// </summary>
	public static void parseGameFlagXML(string xmlChunk)
	{
		// Loads all game flag data from one xml chunk, the xml chunk should be the contents of one .xml file
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		GameFlagDef currentGameFlagDef = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "GameFlag":
					currentGameFlagDef = new GameFlagDef(xmlReader["id"]);
					GameFlagDefMgr.addGameFlagDef(currentGameFlagDef);
					break;
				case "Name":
					string langName = getAttValue(xmlReader, "Lang", LanguageConfig.ENGLISH);
					if(xmlReader.Read())
					{
						currentGameFlagDef.setText(langName, xmlReader.Value.Trim());
					}
					break;
				}
			}
		}	
	}
	
	/// <summary>
	/// Each Effect is built from id and class, with minPower and maxPower defaulting to 1. Particle
	/// children are built by parseParticleDef and appended to the latest effect.
	/// </summary>
	public static void parseEffectXML(string xmlChunk)
	{
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		EffectDef currentEffectDef = null;
		ParticleDef currentParticleDef = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "Effect":
					currentEffectDef = new EffectDef(xmlReader["id"], xmlReader["class"]);					
					currentEffectDef.minPower = getAttValue(xmlReader, "minPower", 1);
					currentEffectDef.maxPower = getAttValue(xmlReader, "maxPower", 1);
					currentEffectDef.desc = getAttValue(xmlReader, "desc", null);
					EffectDefMgr.addEffectDef(currentEffectDef);
					break;
				case "Particle":
					currentParticleDef = parseParticleDef(xmlReader);
					currentEffectDef.listParticles.Add(currentParticleDef);
					break;
				}
			}
		}		
	}
	
	/// <summary>
	/// Reads only the attributes of the reader's current element and does not move the reader. A
	/// missing duration gives 2 and a missing delay gives 0.
	/// </summary>
	protected static ParticleDef parseParticleDef(XmlReader reader)
	{
		ParticleDef result = new ParticleDef(reader["name"]);
		result.duration = getAttValue(reader, "duration", 2f);
		result.tag = getAttValue(reader, "tag", null);
		result.delay = getAttValue(reader, "delay", 0f);
		result.attachMount = getAttValue(reader, "attach", null);
		return result;
	}
	
	/// <summary>
	/// Talents can nest. Each new Talent takes the talent open at that moment as its
	/// parentTalentDef, and its end tag restores that parent. With &lt;Talent A&gt;&lt;Talent
	/// B&gt;&lt;/Talent&gt;&lt;Talent C&gt;&lt;/Talent&gt;&lt;/Talent&gt;, both B and C get parent
	/// A, and after A closes the next top-level talent gets null. Level-scoped elements attach to
	/// the latest TalentLevel, which is not restored when a nested talent closes.
	/// </summary>
	public static void parseTalentXML(string xmlChunk)
	{
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		TalentDef currentTalentDef = null;
		TalentDef lastTalentDef = null;
		TalentEffect currentTalentEffect = null;
		TalentLevel currentTalentLevel = null;
		CharacterRequirement currentCharacterRequirement = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "Talent":
					// Holds the enclosing talent, or null at top level, because currentTalentDef
					// is reset on each closing Talent.
					lastTalentDef = currentTalentDef;
					currentTalentDef = new TalentDef(xmlReader["id"], xmlReader["name"], getAttValue(xmlReader, "tag", null));
					currentTalentDef.talentTag2 = getAttValue(xmlReader, "tag2", null);
					currentTalentDef.talentTag3 = getAttValue(xmlReader, "tag3", null);
					currentTalentDef.parentTalentDef = lastTalentDef;
					TalentDefMgr.addTalentDef(currentTalentDef);
					break;
				case "TalentLevel":
					currentTalentLevel = new TalentLevel();
					currentTalentDef.talentLevels.Add(currentTalentLevel);
					if(hasAttribute(xmlReader, "cooldown"))
					{
						// A missing cooldown leaves TalentLevel's own value; the 1f fallback is
						// never used.
						currentTalentLevel.cooldown = getAttValue(xmlReader, "cooldown", 1f);
					}
					break;
				case "Requirement":
					// A missing sData becomes an empty string and a missing nData becomes 0.
					currentCharacterRequirement = new CharacterRequirement(CharacterRequirement.convertType(xmlReader["type"]), getAttValue(xmlReader, "sData", string.Empty), getAttValue(xmlReader, "nData", 0));
					currentTalentLevel.listRequirements.Add(currentCharacterRequirement);
					break;
				case "AttEffect":
					currentTalentEffect = new TalentEffect();
					currentTalentEffect.attId = Attribute.convertAttributeId(xmlReader["att"]);
					currentTalentEffect.modValue = getAttValue(xmlReader, "value", 0f);
					currentTalentLevel.listTalentEffects.Add(currentTalentEffect);
					break;
				case "Text":
					string langName = getAttValue(xmlReader, "Lang", LanguageConfig.ENGLISH);
					if(xmlReader.Read())
					{
						currentTalentLevel.setText(langName, xmlReader.Value.Trim());
					}
					break;
				case "UseEffect":
					// Same fields as item use effects, plus removeAfterAttack, which defaults to
					// false.
					UseEffect useEffect = currentTalentLevel.addUseEffect(xmlReader["effectId"], getAttValue(xmlReader, "effectLevel", 1));
					useEffect.desc = getAttValue(xmlReader, "desc", null);
					useEffect.duration = getAttValue(xmlReader, "duration", -1f);
					useEffect.removeAfterAttack = getAttValue(xmlReader, "removeAfterAttack", false);
					useEffect.fData = getAttValue(xmlReader, "fdata", 0f);					
					useEffect.nData = getAttValue(xmlReader, "ndata", 0);
					useEffect.sData = getAttValue(xmlReader, "sdata", null);					
					break;
				}
			}
			else
			{
				switch(xmlReader.Name)
				{
				case "Talent":
					// A self-closing Talent produces no end node, so the talent that follows it
					// would be treated as its child.
					currentTalentDef = currentTalentDef.parentTalentDef;
					break;
				}
			}
		}			
	}
	
	/// <summary>
	/// JournalEntry contains Page elements, and Text sets per-language text on the latest page.
	/// </summary>
	public static void parseJournalEntryXML(string xmlChunk)
	{
		// Loads all journal entry data from one xml chunk, the xml chunk should be the contents of one .xml file
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		JournalEntryDef currentJournalEntryDef = null;
		JournalPage currentJournalPage = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "JournalEntry":
					currentJournalEntryDef = new JournalEntryDef(xmlReader["id"]);
					JournalEntryDefMgr.addJournalEntryDef(currentJournalEntryDef);
					break;
				case "Page":
					currentJournalPage = new JournalPage();
					currentJournalEntryDef.addPage(currentJournalPage);
					break;
				case "Text":
					string langName = getAttValue(xmlReader, "Lang", LanguageConfig.ENGLISH);
					if(xmlReader.Read())
					{
						currentJournalPage.setText(langName, xmlReader.Value.Trim());
					}
					break;
				}
			}
		}	
	}
	
	/// <summary>
	/// Each Class is registered by id and name. AbilityGroup ids are appended in order, and Text
	/// sets per-language descriptions on the latest class.
	/// </summary>
	public static void parseClassXML(string xmlChunk)
	{
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		CharClassDef currentCharClassDef = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "Class":
					currentCharClassDef = new CharClassDef(xmlReader["id"], xmlReader["name"]);
					currentCharClassDef.special = getAttValue(xmlReader, "special", null);
					currentCharClassDef.specialAnim = getAttValue(xmlReader, "specialAnim", null);
					ClassDefMgr.addClassDef(currentCharClassDef);
					break;				
				case "AbilityGroup":
					currentCharClassDef.abilityGroups.Add(xmlReader["id"]);
					break;
				case "Text":
					string langName = getAttValue(xmlReader, "Lang", LanguageConfig.ENGLISH);
					if(xmlReader.Read())
					{
						currentCharClassDef.setTextDesc(langName, xmlReader.Value.Trim());
					}
					break;
				}
			}
		}			
	}	
	
	/// <summary>
	/// Each GameText id gets per-language strings from its Text children.
	/// </summary>
	public static void parseGameTextXML(string xmlChunk)
	{
		StringReader textReader = new StringReader(xmlChunk);		
		XmlReader xmlReader = XmlReader.Create(textReader);
		GameTextDef currentGameTextDef = null;
		while(xmlReader.Read())
		{
			if(xmlReader.IsStartElement())
			{
				switch(xmlReader.Name)
				{
				case "GameText":
					currentGameTextDef = new GameTextDef(xmlReader["id"]);
					GameTextMgr.addGameTextDef(currentGameTextDef);
					break;
				case "Text":
					string langName = getAttValue(xmlReader, "Lang", LanguageConfig.ENGLISH);
					if(xmlReader.Read())
					{
						currentGameTextDef.setText(langName, xmlReader.Value.Trim());
					}
					break;
				}
			}
		}			
	}	
	
	/// <summary>
	/// The indexer returns null only when the current element lacks the attribute, so an empty
	/// value like gui="" still counts as present.
	/// </summary>
	protected static bool hasAttribute(XmlReader reader, string attName)
	{
		if(reader[attName] == null)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Overload resolution follows the default argument: a null default reaches this string
	/// version, which returns the attribute text unchanged, including an empty string.
	/// </summary>
	protected static string getAttValue(XmlReader reader, string attName, string defaultVal)
	{
		string s = reader[attName];
		if(s == null)
		{
			return defaultVal;
		}
		return s;
	}
	
	/// <summary>
	/// Only a missing attribute yields the default. A present value is parsed with the invariant
	/// culture, so "0.5" gives 0.5f on any locale, while an empty or non-numeric value throws
	/// FormatException.
	/// </summary>
	protected static float getAttValue(XmlReader reader, string attName, float defaultVal)
	{
		string s = reader[attName];
		if(s == null)
		{
			return defaultVal;
		}
		return Single.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Digits like "12" parse, but "12.0" or an empty value throws FormatException.
	/// </summary>
	protected static int getAttValue(XmlReader reader, string attName, int defaultVal)
	{
		string s = reader[attName];
		if(s == null)
		{
			return defaultVal;
		}
		return int.Parse(s);
	}

	/// <summary>
	/// Boolean.Parse accepts "true" or "false" in any case, with surrounding whitespace; values
	/// like "1" or "yes" throw FormatException.
	/// </summary>
	protected static bool getAttValue(XmlReader reader, string attName, bool defaultVal)
	{
		string s = reader[attName];
		if(s == null)
		{
			return defaultVal;
		}
		return Boolean.Parse(s);
	}
}
