/*
 * Base for definitions; both loaders are empty virtual methods meant for overriding.
 */
using System;
using System.Xml;
using UnityEngine;

[System.Serializable]
public class DataDef
{
	public DataDef()
	{
		
	}
	
	public virtual void loadFromXML(XmlTextReader xml)
	{
		
	}
	
	public virtual void loadFromCSV(string line)
	{
		
	}
}
