/*
 * One game variable kept by GameVarMgr: a string, int, float or bool (stored as 0/1 in nVal), or an
 * option list whose current index is nVal and whose value is the int or float at that index.
 * Variables are global (stored under their own key) and persisted unless told otherwise, so an
 * option is saved under the same key it is read from.
 */
using UnityEngine;

public class GameVar
{
	public enum GameVarType
	{
		STRING,
		INT,
		FLOAT,
		BOOL,
		OPTION_INT,
		OPTION_FLOAT
	}

	public GameVarType varType;
	public string sVal;
	public int nVal;
	public float fVal;
	public bool globalVar = true;
	public bool persist = true;

	protected string[] optionDesc;
	protected int[] optionValueInt;
	protected float[] optionValueFloat;

	public GameVar(string val)
	{
		varType = GameVarType.STRING;
		sVal = val;
	}

	public GameVar(int val)
	{
		varType = GameVarType.INT;
		nVal = val;
	}

	public GameVar(float val)
	{
		varType = GameVarType.FLOAT;
		fVal = val;
	}

	public GameVar(bool val)
	{
		varType = GameVarType.BOOL;
		nVal = val ? 1 : 0;
	}

	public GameVar(string[] optionDesc, int[] optionValue, int index)
	{
		varType = GameVarType.OPTION_INT;
		this.optionDesc = optionDesc;
		optionValueInt = optionValue;
		nVal = index;
	}

	public GameVar(string[] optionDesc, float[] optionValue, int index)
	{
		varType = GameVarType.OPTION_FLOAT;
		this.optionDesc = optionDesc;
		optionValueFloat = optionValue;
		nVal = index;
	}

	public int getIntValue()
	{
		if (varType == GameVarType.OPTION_INT)
		{
			return optionValueInt[nVal];
		}
		return nVal;
	}

	public float getFloatValue()
	{
		if (varType == GameVarType.OPTION_FLOAT)
		{
			return optionValueFloat[nVal];
		}
		return fVal;
	}

	public bool getBoolValue()
	{
		return nVal != 0;
	}

	public string getOptionDesc()
	{
		return optionDesc[nVal];
	}

	public void nextOption()
	{
		nVal = (nVal + 1) % optionDesc.Length;
	}

	public override string ToString()
	{
		switch (varType)
		{
			case GameVarType.STRING: return sVal;
			case GameVarType.FLOAT: return fVal.ToString();
			case GameVarType.BOOL: return getBoolValue().ToString();
			case GameVarType.OPTION_INT: return getOptionDesc() + " (" + getIntValue() + ")";
			case GameVarType.OPTION_FLOAT: return getOptionDesc() + " (" + getFloatValue() + ")";
			default: return nVal.ToString();
		}
	}
}
