/*
 * Loads core data during Awake into a static DataMgr, then closes the stream.
 */
using UnityEngine;



public class CoreDataMgr : MonoBehaviour
{
	public static DataMgr dataMgr;
	
	
	void Awake()
	{
		dataMgr = new DataMgr();
		
		FileMgr fileMgr = new FileMgr();
		FileReadStream frs = fileMgr.getCoreDataStream();
		dataMgr.loadFromStream(frs);
		frs.close();
	}
}
