/*
 * Wraps a Hashtable of string keys with typed getters that cast stored values back and setters
 * that store them. Booleans are kept as the int 1 or 0. Getters with a default write that default
 * into the table when the key is missing, so later reads and ToString see it. Plain getters
 * instead return 0, false or a zero vector without storing anything.
 */
using UnityEngine;
using System.Collections;

public class DataStringList : System.Collections.Generic.List<string> {
}

public class DataTable {
	public static byte TYPE_STRING = 0;
	public static byte TYPE_INT = 1;
	public static byte TYPE_FLOAT = 2;
	public static byte TYPE_VECTOR3 = 3;
	public static byte TYPE_DATA_STRING_LIST = 4;
	public static byte TYPE_DATA_STRING_NULL = 5;
	
	protected Hashtable htData;
	
	public bool persistent;
	
	public DataTable () {
		htData = new Hashtable();
		persistent = true;
	}
	
	public DataTable(bool persistent) {
		htData = new Hashtable();
		this.persistent = persistent;		
	}
	
	/// <summary>
	/// Uses the given Hashtable directly, so changes show through the caller's reference.
	/// </summary>
	public DataTable(Hashtable ht, bool persistent) {
		htData = ht;
		this.persistent = persistent;		
	}
	
	public Hashtable getHashtable() {
		return htData;
	}
	
	public void clear() {
		htData.Clear();
	}
	
	public bool hasKey(string key) {
		return htData.ContainsKey(key);
	}
	
	/// <summary>
	/// Unlike the other plain getters, a missing key yields null here.
	/// </summary>
	public string getString(string key) {
		return (string)htData[key];
	}
	
	public string getString(string key, string defaultValue) {
		if (htData[key] == null) {
			htData[key] = defaultValue;
		}
		
		return (string)htData[key];
	}
	
	public int getInt(string key) {
		if (htData[key] == null) {
			return 0;
		}
		
		// The cast unboxes, so the stored value must be a boxed int; a float under the same key
		// throws InvalidCastException.
		return (int)htData[key];
	}
	
	public int getInt(string key, int defaultValue) {
		if (htData[key] == null) {
			htData[key] = defaultValue;
		}
		
		return (int)htData[key];
	}
	
	public Vector3 getVector3(string key) {
		if (htData[key] == null) {
			return Vector3.zero;
		}
		
		return (Vector3)htData[key];
	}
	
	public bool getBool(string key) {
		if (htData[key] == null) {
			return false;
		}
			
		// Any nonzero int counts as true, so 2 reads as true.
		int n = (int)htData[key];
		if (n == 0) {
			return false;
		}
		else {
			return true;
		}
	}
	
	public bool getBool(string key, bool defaultValue) {
		int nVal = 0;
		if (defaultValue) {
			nVal = 1;
		}
		
		if (htData[key] == null) {
			htData[key] = nVal;
		}
		
		nVal = (int)htData[key];
		if (nVal == 0) {
			return false;
		}
		else {
			return true;
		}
	}	
	
	public float getFloat(string key) {
		if (htData[key] == null) {
			return 0.0f;
		}
		
		return (float)htData[key];
	}
	
	
	public float getFloat(string key, float defaultValue) {
		if (htData[key] == null) {
			htData[key] = defaultValue;
		}
		
		return (float)htData[key];
	}
	
	public void setString(string key, string val) {
		htData[key] = val;
	}
	
	public void setInt(string key, int val) {
		htData[key] = val;
	}
	
	public void setBool(string key, bool val) {
		if (val) {
			setInt(key, 1);
		}
		else {
			setInt(key, 0);
		}
	}
	
	public void setFloat(string key, float val) {
		htData[key] = val;
	}
	
	public void setVector3(string key, Vector3 val) {
		htData[key] = val;
	}
	
	public void setDataStringList(string key, DataStringList val) {
		htData[key] = val;
	}
	
	/// <summary>
	/// Writes one key=value pair per line, in Hashtable enumeration order.
	/// </summary>
	public override string ToString() {
		string str = string.Empty;
		
		System.Collections.IDictionaryEnumerator ide = htData.GetEnumerator();
		while (ide.MoveNext()) {
			string key = ide.Key.ToString();
			
			str += key + "=";
			
			str += ide.Value.ToString();
			
			str += "\n";
		}
		
		return str;
	}
}
