/*
 * Spawns one particle object on capable devices and, every frame, places it a fixed distance ahead
 * of the player, optionally dropped onto world geometry.
 */
using UnityEngine;

public class EnvironmentParticles : MonoBehaviour
{
	public GameObject objPrefab;
	public Vector3 offset;
	public float distance=5.0f;
	public bool clampToGround=true;
	protected Transform t;
	protected RaycastHit hitInfo;
	
	void Start()
	{
		if(GameMgr.instance==null)
		{
			return;
		}
		if(GameMgr.DEVICE_GEN<GameMgr.DEVICE_GEN5)
		{
			return;
		}
		
		// Objects with a Collider never spawn a particle here, so Update leaves them idle.
		if(GetComponent<Collider>()==null)
		{
			createParticle();
		}
	}
	
	protected void createParticle()
	{
		GameObject particle=(GameObject) Instantiate(objPrefab);
		t=particle.transform;
	}
	
	void Update()
	{
		if(t!=null)
		{
			if(clampToGround)
			{
				// The ray starts 10 units above the point ahead and reaches 20 below it; without a
				// hit, the unclamped position is used.
				if(Physics.Raycast(
					GameActorPlayer.instance.myTransform.position+GameActorPlayer.instance.myTransform.forward*distance+Vector3.up*10.0f,
					-Vector3.up, out hitInfo, 30.0f, 1<<MyGameMgr.LAYER_WORLD)) {
					t.position=hitInfo.point+offset;
				}
				else {
					t.position=GameActorPlayer.instance.myTransform.position+GameActorPlayer.instance.myTransform.forward*distance+offset;
				}
			}
			else
			{
				t.position=GameActorPlayer.instance.myTransform.position+GameActorPlayer.instance.myTransform.forward*distance+offset;
			}
		}
	}
}
