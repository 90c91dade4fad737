/*
 * Files of the game. Definitions are text resources read by name. Save games live under
 * Application.persistentDataPath in one folder per slot (saves/slot<n>), one file per save named
 * "s<slot>_<timestamp>" plus the suffix the caller adds (GameConfig: "_<level>_<sceneId>"); the
 * slot token lets a save be found from its name alone, and the timestamp orders the saves.
 * Names are handed out without the ".sav" extension the files carry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class FileMgr
{
	public static string SAVE_DIR = "saves";
	public static string SAVE_EXT = ".sav";
	public static string CORE_DATA_FILE = "core.dat";
	public static int MAX_SLOTS = 3;

	protected static long lastTimestamp;

	public FileMgr()
	{
	}

	public static void initDirectories()
	{
		// definitions are written with '.' decimals
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;

		for (int i = 0; i < MAX_SLOTS; i++)
		{
			Directory.CreateDirectory(getSlotDirectory(i));
		}
	}

	public static string getSlotDirectory(int slotIndex)
	{
		return Path.Combine(Application.persistentDataPath, SAVE_DIR, "slot" + slotIndex);
	}

	public static string getResourceDataString(string resourceFile)
	{
		return (Resources.Load(resourceFile) as TextAsset).text;
	}

	public FileReadStream getCoreDataStream()
	{
		string path = Path.Combine(Application.persistentDataPath, CORE_DATA_FILE);
		// no core data yet reads as an empty table list
		byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[4];
		return new FileReadStream(new BinaryReader(new MemoryStream(data)));
	}

	public static FileWriteStream getSaveGameStream()
	{
		return new FileWriteStream(new BinaryWriter(new MemoryStream()));
	}

	public static string getNewSaveFilename(int slotIndex)
	{
		long stamp = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmssfff"));
		if (stamp <= lastTimestamp)
		{
			stamp = lastTimestamp + 1;
		}
		lastTimestamp = stamp;
		return "s" + slotIndex + "_" + stamp;
	}

	public static void saveMemoryStream(MemoryStream ms, string filename)
	{
		string path = getSavePath(filename);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, ms.ToArray());
	}

	public static FileReadStream getFileReadStream(string filename)
	{
		return new FileReadStream(new BinaryReader(new MemoryStream(File.ReadAllBytes(getSavePath(filename)))));
	}

	public static string getNewestSaveGameFilename(int slotIndex)
	{
		List<string> names = getSaveGameFilenames(slotIndex);
		if (names.Count == 0)
		{
			return null;
		}
		return names[names.Count - 1];
	}

	public static void trimDirectoryFiles(int slotIndex, int maxFiles)
	{
		List<string> names = getSaveGameFilenames(slotIndex);
		for (int i = 0; i < names.Count - maxFiles; i++)
		{
			File.Delete(getSavePath(names[i]));
		}
	}

	// the slot's saves, oldest first
	public static List<string> getSaveGameFilenames(int slotIndex)
	{
		List<string> names = new List<string>();
		string dir = getSlotDirectory(slotIndex);
		if (Directory.Exists(dir))
		{
			foreach (string f in Directory.GetFiles(dir, "*" + SAVE_EXT))
			{
				names.Add(Path.GetFileNameWithoutExtension(f));
			}
		}
		names.Sort((a, b) => getTimestamp(a).CompareTo(getTimestamp(b)));
		return names;
	}

	public static long getTimestamp(string filename)
	{
		return long.Parse(filename.Split('_')[1]);
	}

	protected static string getSavePath(string filename)
	{
		int slotIndex = int.Parse(filename.Substring(1, filename.IndexOf('_') - 1));
		return Path.Combine(getSlotDirectory(slotIndex), filename + SAVE_EXT);
	}
}
