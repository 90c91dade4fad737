/*
 * Keeps a static registry of named game variables with a second map of their defaults. Each
 * register call records the default, reads any saved value from PlayerPrefs and replaces any
 * earlier entry of that name. The store key is the bare name for global variables and
 * localVarPrefix plus the name otherwise. Getters and setters act only on registered names; for
 * others they print a message and return a neutral value. Changes stay in memory until
 * saveGameVars writes the persisting ones to PlayerPrefs, and resetVars restores the defaults
 * through the same setters.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameVarMgr {
	/* class vars */
	private static GameVar gameVarScratch = null;
	
	/* static vars/consts */
	private static Dictionary<string, GameVar> gameVars = new Dictionary<string, GameVar>();
	/// <summary>
	/// Keyed like gameVars. Bool defaults are kept as the int 1 or 0 and option variables keep
	/// their default index, which is the form resetVars casts back.
	/// </summary>
	private static Dictionary<string, object> gameVarDefaults = new Dictionary<string, object>();
	/// <summary>
	/// Prefix for non-global store keys, e.g. key score becomes SLOT1_score; changing it changes
	/// which saved set later registrations read.
	/// </summary>
	public static string localVarPrefix = "SLOT1_";
	
	public GameVarMgr () {		
	}
	
	/// <summary>
	/// Null and empty keys are rejected before the lookup, since Dictionary.ContainsKey throws on a
	/// null key.
	/// </summary>
	public static bool isValidGameVar(string key) {
		if (key == null) {
			return false;
		}
		
		if (key == string.Empty) {
			return false;
		}
		
		if (gameVars.ContainsKey(key)) {
			return true;
		}
		else {
			return false;
		}
	}
	
	public static void resetVars() {
		// Option variables match none of these branches, so their values are left unchanged.
		foreach (var kv in gameVars) {
			if (kv.Value.varType == GameVar.GameVarType.STRING) {
				setString(kv.Key, gameVarDefaults[kv.Key].ToString());
			} else if (kv.Value.varType == GameVar.GameVarType.INT) {
				setInt(kv.Key, (int)gameVarDefaults[kv.Key]);
			} else if (kv.Value.varType == GameVar.GameVarType.FLOAT) {
				setFloat(kv.Key, (float)gameVarDefaults[kv.Key]);
			} else if (kv.Value.varType == GameVar.GameVarType.BOOL) {
				// registerBool stored the default as an int, hence the conversion back.
				setBool(kv.Key, intToBool((int)gameVarDefaults[kv.Key]));
			}
		}
	}
	
	public static void registerString(string key, string defaultVal) {
		registerString(key, defaultVal, true);		
	}
	
	public static void registerString(string key, string defaultVal, bool isGlobal) {
		gameVarDefaults[key] = defaultVal;
		// PlayerPrefs returns defaultVal when nothing is saved under the store key, so the first
		// run starts from the default.
		string val = PlayerPrefs.GetString(getStoreKey(key, isGlobal), defaultVal);
		gameVars[key] = new GameVar(val);
		gameVars[key].globalVar = isGlobal;
	}
	
	public static void registerInt(string key, int defaultVal) {
		registerInt(key, defaultVal, true);
	}
	
	public static void registerInt(string key, int defaultVal, bool isGlobal) {
		gameVarDefaults[key] = defaultVal;
		int val = PlayerPrefs.GetInt(getStoreKey(key, isGlobal), defaultVal);
		gameVars[key] = new GameVar(val);
		gameVars[key].globalVar = isGlobal;
	}
	
	public static void registerFloat(string key, float defaultVal) {
		registerFloat(key, defaultVal, true);
	}
	
	public static void registerFloat(string key, float defaultVal, bool isGlobal) {
		gameVarDefaults[key] = defaultVal;
		float val = PlayerPrefs.GetFloat(getStoreKey(key, isGlobal), defaultVal);
		gameVars[key] = new GameVar(val);
		gameVars[key].globalVar = isGlobal;
	}
	
	public static void registerBool(string key, bool defaultVal) {
		registerBool(key, defaultVal, true);
	}
	
	public static void registerBool(string key, bool defaultVal, bool isGlobal) {
		// Bools live in PlayerPrefs as ints, so both the default and the saved value are
		// converted, and any nonzero saved int reads as true.
		gameVarDefaults[key] = boolToInt(defaultVal);
		int val = PlayerPrefs.GetInt(getStoreKey(key, isGlobal), boolToInt(defaultVal));		
		gameVars[key] = new GameVar(intToBool(val));
		gameVars[key].globalVar = isGlobal;
	}
	
	/// <summary>
	/// Option variables always use the global store key and load the selected index, not the option
	/// value. That index is passed to GameVar along with the description and value arrays.
	/// </summary>
	public static void registerOptionInt(string key, string[] optionDesc, int[] optionValue, int defaultIndex) {
		gameVarDefaults[key] = defaultIndex;
		int val = PlayerPrefs.GetInt(getStoreKey(key, true), defaultIndex);		
		gameVars[key] = new GameVar(optionDesc, optionValue, val);		
	}
	
	public static void registerOptionFloat(string key, string[] optionDesc, float[] optionValue, int defaultIndex) {
		gameVarDefaults[key] = defaultIndex;
		int val = PlayerPrefs.GetInt(getStoreKey(key, true), defaultIndex);		
		gameVars[key] = new GameVar(optionDesc, optionValue, val);		
	}
	
	private static string getStoreKey (string key, bool isGlobal) {
		if (isGlobal) {
			return getGlobalStoreKey(key);
		}
		else {
			return getLocalStoreKey(key);
		}
	}
	
	private static string getLocalStoreKey(string key) {
		return localVarPrefix + key;
	}
	
	private static string getGlobalStoreKey(string key) {
		return key;
	}	
	
	/* get the option description for the game var of type option_x */
	public static string getOptionDesc(string key) {		
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.getOptionDesc();
		}
		else {		
			MonoBehaviour.print("Unregistered game var retrieval: " + key);
			return null;
		}
	}	
	
	public static string getString(string key) {		
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.sVal;			
		}
		else {		
			MonoBehaviour.print("Unregistered game var retrieval: " + key); 
			return null;
		}
	}	
	
	public static float getFloat(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.getFloatValue();
		}
		else {
			MonoBehaviour.print("Unregistered game var retrieval: " + key);
			return 0.0f;
		}		
	}	
	
	public static int getInt(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.getIntValue();
		}
		else {
			MonoBehaviour.print("Unregistered game var retrieval: " + key);
			return 0;
		}
	}	
	
	public static bool getBool(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.getBoolValue();
		}
		else {
			MonoBehaviour.print("Unregistered game var retrieval: " + key);
			return false;
		}
	}
	
	public static void setString(string key, string val) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.sVal = val;
		}
		else {
			MonoBehaviour.print("Unregistered game var set: " + key);
		}
	}
	
	public static void setInt(string key, int val) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.nVal = val;
		}
		else {
			MonoBehaviour.print("Unregistered game var set: " + key);
		}
	}
	
	/// <summary>
	/// Adds to the int field in place, so 3 with amount -1 leaves 2; nothing is saved until
	/// saveGameVars runs.
	/// </summary>
	public static void modifyInt(string key, int amount) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.nVal += amount;
		}
		else {
			MonoBehaviour.print("Unregistered game var modify: " + key);
		}
	}
	
	public static void setFloat(string key, float val) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.fVal = val;
		}
		else {
			MonoBehaviour.print("Unregistered game var set: " + key);
		}
	}
	
	/// <summary>
	/// Stored in the int field as 1 or 0, the same form that saveGameVars writes for BOOL
	/// variables.
	/// </summary>
	public static void setBool(string key, bool val) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.nVal = boolToInt(val);
		}
		else {
			MonoBehaviour.print("Unregistered game var set: " + key);
		}
	}
	
	public static void cycleOptionVar(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.nextOption();
		}
		else {
			MonoBehaviour.print("Unregistered game var cycle: " + key);
		}
	}
	
	/// <summary>
	/// Skips variables whose persist flag is off. Bool and both option kinds are written with
	/// SetInt from the int field, so options save their index.
	/// </summary>
	public static void saveGameVars() {
		foreach (var kv in gameVars) {
			if (!kv.Value.persist) {
				continue;
			}
			
			if (kv.Value.varType == GameVar.GameVarType.STRING) {				
				PlayerPrefs.SetString(getStoreKey(kv.Key, kv.Value.globalVar), kv.Value.sVal);
			}
			else if (kv.Value.varType == GameVar.GameVarType.INT) {						
				PlayerPrefs.SetInt(getStoreKey(kv.Key, kv.Value.globalVar), kv.Value.nVal);
			}
			else if (kv.Value.varType == GameVar.GameVarType.FLOAT) {				
				PlayerPrefs.SetFloat(getStoreKey(kv.Key, kv.Value.globalVar), kv.Value.fVal);
			}
			else if (kv.Value.varType == GameVar.GameVarType.BOOL) {				
				PlayerPrefs.SetInt(getStoreKey(kv.Key, kv.Value.globalVar), kv.Value.nVal);
			}
			else if (kv.Value.varType == GameVar.GameVarType.OPTION_INT) {				
				PlayerPrefs.SetInt(getStoreKey(kv.Key, kv.Value.globalVar), kv.Value.nVal);
			}
			else if (kv.Value.varType == GameVar.GameVarType.OPTION_FLOAT) {				
				PlayerPrefs.SetInt(getStoreKey(kv.Key, kv.Value.globalVar), kv.Value.nVal);
			}
		}		
		
		printGameVars();
	}
	
	public static void printGameVars() {
		MonoBehaviour.print("Game Vars:");
		foreach (var kv in gameVars) {
			MonoBehaviour.print(kv.Key + " = " + kv.Value.ToString());
		}	
	}
	
	public static int boolToInt(bool b) {
		if (b) {
			return 1;
		}
		else {
			return 0;
		}
	}
	
	/// <summary>
	/// Any nonzero value maps to true, so 2 gives true.
	/// </summary>
	public static bool intToBool(int n) {
		if (n == 0) {
			return false;
		}
		else {
			return true;
		}
	}
}
