/*
 * The lock a door, chest, zone connection or terminal carries. tryActivate(obj) lets an activation
 * through when obj has no lock or an unlocked one. Otherwise it opens the lock's mini-game on it and
 * stops the activation: the lock-pick panel (GuiLockpick, which needs a "Lockpick" in the inventory)
 * or, on a terminal, one of the hacking panels (GuiHackingPanel, GuiHackingPanel2). The panel unlocks
 * the lock on success. The level's number is the difficulty step the panels use.
 */
using UnityEngine;

public class KeyLock : MonoBehaviour
{
	public enum LockLevel { Unlocked, Easy, Average, Hard, VeryHard }
	public enum LockType { Lockpick, Hacking, Hacking2 }

	public LockLevel lockLevel = LockLevel.Average;
	public LockType lockType = LockType.Lockpick;

	public static bool tryActivate(GameObject obj)
	{
		KeyLock kl = obj.GetComponent<KeyLock>();
		if (kl == null || !kl.isLocked())
		{
			return true;
		}

		string guiTag;
		if (kl.lockType == LockType.Hacking)
		{
			GuiHackingPanel.instance.setKeyLock(kl);
			guiTag = GuiHackingPanel.instance.tag;
		}
		else if (kl.lockType == LockType.Hacking2)
		{
			GuiHackingPanel2.instance.setKeyLock(kl);
			guiTag = GuiHackingPanel2.instance.tag;
		}
		else if (GameActorPlayer.instance.inventory.findItembyId("Lockpick") == null)
		{
			MyGameMgr.getInstance().showMessage("You need a lockpick.");
			return false;
		}
		else
		{
			GuiLockpick.instance.setKeyLock(kl);
			guiTag = GuiLockpick.instance.tag;
		}
		SimpleGUI.instance.showOnlyElementsWithTag(guiTag);
		return false;
	}

	public bool isLocked()
	{
		return lockLevel != LockLevel.Unlocked;
	}

	public void unlock()
	{
		lockLevel = LockLevel.Unlocked;
	}

	public string getDesc()
	{
		return isLocked() ? "Locked (" + lockLevel + ")" : "Unlocked";
	}
}
