/*
 * Attaches a vial instance to the player's right spell mount when the cutscene starts and destroys
 * it when the cutscene completes.
 */
using UnityEngine;

public class MagicPoolCutSceneHandler : MonoBehaviour {
	public GameObject objVialPrefab;
	protected GameObject objVial;
	
	public void notifyCutSceneStart() {
		// create and attach vial
		objVial = (GameObject)Instantiate(objVialPrefab);
		objVial.transform.parent = GameActorPlayer.instance.getModel().getMountPointByName(GameModel.MOUNT_RIGHT_SPELL);
		// Zeroing the local pose after parenting seats the vial exactly on the mount.
		objVial.transform.localPosition = Vector3.zero;
		objVial.transform.localRotation = Quaternion.identity;
		MountInfo.configureIfExists(objVial, true);
	}
	
	public void notifyCutSceneComplete() {
		// destroy vial
		Destroy(objVial);
	}
}
