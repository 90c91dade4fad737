/*
 * Creates the shared DataMgr in Awake and exposes it statically for saving and loading.
 */
using UnityEngine;

public class GameDataMgr : MonoBehaviour {

    public static DataMgr dataMgr;

	void Awake() {
        dataMgr = new DataMgr();
	}
}
