using UnityEngine;
using System.Collections;

/*
Purpose

Save and restore object state in the DataTable registered under persistId
*/

public class Persister : MonoBehaviour
{
	public string persistId;
	public bool restoreTransform;
	
	//these variables are save/loaded with a PostLoad/PreSave
	public float userDataFloat1;
	public float userDataFloat2;
	public int userDataInt1;
	public int userDataInt2;
	public int userDataInt3;
	public string userData1;
	public string userData2;
	
	public bool dataRestored;
	private bool persistAlways;
	private DataTable dataTable;
	
	private Transform myTransform;

	public static string PERSISTER_POSITION = "pos";
	
	public static string PERSISTER_ROTATION = "rot";
	
	public static string USER_FLOAT_1 = "f1";
	public static string USER_FLOAT_2 = "f2";
	public static string USER_INT_1 = "n1";
	public static string USER_INT_2 = "n2";
	public static string USER_INT_3 = "n3";
	public static string USER_STRING_1 = "s1";
	public static string USER_STRING_2 = "s2";
	
	public void PreLoadGame()
	{
		myTransform = transform;
	}
	
	public void PostLoadGame()
	{
		if(persistId == null)
		{
			return;
		}
		
		//the empty string will allow us to selectively prevent some persisters from saving
		if(persistId == string.Empty)
		{
			return;
		}
		dataRestored = GameDataMgr.dataMgr.hasDataTable(persistId);
		dataTable = GameDataMgr.dataMgr.getDataTable(persistId, true);
		if(persistAlways)
		{
			dataTable.persistent = persistAlways;
		}
		
		if(!dataRestored)
		{
			return;
		}
		
		Hashtable h = dataTable.getHashtable();
		if(restoreTransform)
		{
			if(h[PERSISTER_POSITION] != null)
			{
				myTransform.position = (Vector3)h[PERSISTER_POSITION];
				myTransform.eulerAngles = (Vector3)h[PERSISTER_ROTATION];
			}
		}
		
		//restore user data
		string s = (string)h[USER_FLOAT_1];
		if(s!=null)
		{
			userDataFloat1 = float.Parse(s);
		}
		
		s = (string)h[USER_FLOAT_2];
		if(s!=null)
		{
			userDataFloat2 = float.Parse(s);
		}
		
		s = (string)h[USER_INT_1];
		if(s!=null)
		{
			userDataInt1 = int.Parse(s);
		}
		
		s = (string)h[USER_INT_2];
		if(s!=null)
		{
			userDataInt2 = int.Parse(s);
		}
		
		s = (string)h[USER_INT_3];
		if(s!=null)
		{
			userDataInt3 = int.Parse(s);
		}
		
		userData1 = (string)h[USER_STRING_1];
		userData2 = (string)h[USER_STRING_2];
	}
	
	public void PreSaveGameLate()
	{
		if(dataTable == null)
		{
			return;
		}
		
		//add to the runtime datadict to be saved next save
		Hashtable h = dataTable.getHashtable();
		h.Clear();
		
		if(restoreTransform)
		{
			h[PERSISTER_POSITION] = myTransform.position;
			h[PERSISTER_ROTATION] = myTransform.eulerAngles;
		}
		
		//the member variables may have been modified, copy them now so we can restore them in the next level
		h[USER_FLOAT_1] = userDataFloat1.ToString();
		h[USER_FLOAT_2] = userDataFloat2.ToString();
		h[USER_INT_1] = userDataInt1.ToString();
		h[USER_INT_2] = userDataInt2.ToString();
		h[USER_INT_3] = userDataInt3.ToString();
		h[USER_STRING_1] = userData1;
		h[USER_STRING_2] = userData2;
	}
	
	public void setPersistAlways(bool b)
	{
		persistAlways = b;
		
		if(dataTable != null)
		{
			dataTable.persistent = b;
		}
	}
}
