/*
 * The DataTables of a game, by id (GameDataMgr.dataMgr holds the save game's, CoreDataMgr.dataMgr
 * the core data). Tables marked non-persistent are dropped before a save. A stream holds the
 * table count, then for each table its id, its entry count and each entry as key, DataTable type
 * tag and value (string; int; float; three floats; a count and strings; nothing for a null).
 * Values come back with the type they were stored with; a null string comes back as a missing key
 * (as getString reads it), so a loaded table holds no nulls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DataMgr
{
	protected Dictionary<string, DataTable> dictTables = new Dictionary<string, DataTable>();

	public DataMgr()
	{
	}

	public bool hasDataTable(string id)
	{
		return dictTables.ContainsKey(id);
	}

	public DataTable getDataTable(string id, bool create)
	{
		DataTable t = null;
		if (!dictTables.TryGetValue(id, out t) && create)
		{
			t = new DataTable();
			dictTables.Add(id, t);
		}
		return t;
	}

	public void clearAllData()
	{
		dictTables.Clear();
	}

	public void clearNonPersistentData()
	{
		List<string> listRemove = new List<string>();
		foreach (KeyValuePair<string, DataTable> kv in dictTables)
		{
			if (!kv.Value.persistent)
			{
				listRemove.Add(kv.Key);
			}
		}
		foreach (string id in listRemove)
		{
			dictTables.Remove(id);
		}
	}

	public void saveToStream(FileWriteStream fs)
	{
		fs.writeInt(dictTables.Count);
		foreach (KeyValuePair<string, DataTable> kv in dictTables)
		{
			fs.writeString(kv.Key);
			Hashtable h = kv.Value.getHashtable();
			fs.writeInt(h.Count);
			foreach (DictionaryEntry e in h)
			{
				fs.writeString((string)e.Key);
				writeValue(fs, e.Value);
			}
		}
	}

	protected void writeValue(FileWriteStream fs, object val)
	{
		if (val == null)
		{
			fs.writeByte(DataTable.TYPE_DATA_STRING_NULL);
		}
		else if (val is string)
		{
			fs.writeByte(DataTable.TYPE_STRING);
			fs.writeString((string)val);
		}
		else if (val is int)
		{
			fs.writeByte(DataTable.TYPE_INT);
			fs.writeInt((int)val);
		}
		else if (val is float)
		{
			fs.writeByte(DataTable.TYPE_FLOAT);
			fs.writeFloat((float)val);
		}
		else if (val is Vector3)
		{
			fs.writeByte(DataTable.TYPE_VECTOR3);
			fs.writeVector3((Vector3)val);
		}
		else
		{
			DataStringList list = (DataStringList)val;
			fs.writeByte(DataTable.TYPE_DATA_STRING_LIST);
			fs.writeInt(list.Count);
			foreach (string s in list)
			{
				fs.writeString(s);
			}
		}
	}

	public void loadFromStream(FileReadStream fs)
	{
		int tableCount = fs.readInt();
		for (int i = 0; i < tableCount; i++)
		{
			DataTable t = getDataTable(fs.readString(), true);
			Hashtable h = t.getHashtable();
			int count = fs.readInt();
			for (int j = 0; j < count; j++)
			{
				string key = fs.readString();
				object val = readValue(fs);
				if (val != null)
				{
					h[key] = val;
				}
			}
		}
	}

	protected object readValue(FileReadStream fs)
	{
		byte type = fs.readByte();
		if (type == DataTable.TYPE_STRING)
		{
			return fs.readString();
		}
		if (type == DataTable.TYPE_INT)
		{
			return fs.readInt();
		}
		if (type == DataTable.TYPE_FLOAT)
		{
			return fs.readFloat();
		}
		if (type == DataTable.TYPE_VECTOR3)
		{
			return fs.readVector3();
		}
		if (type == DataTable.TYPE_DATA_STRING_LIST)
		{
			DataStringList list = new DataStringList();
			int n = fs.readInt();
			for (int i = 0; i < n; i++)
			{
				list.Add(fs.readString());
			}
			return list;
		}
		return null;
	}
}
