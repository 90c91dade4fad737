/*
 * Shows a legacy ParticleEmitter's particles as real meshes. Start fills a fixed pool of poolCount
 * inactive copies of the prefab. Each LateUpdate moves every current particle onto the next pooled
 * mesh, copying its position, size, colour and motion. Each mesh stays visible for its particle's
 * start energy, counted down per frame, and is hidden when that reaches zero.
 */
using UnityEngine;

public class scrMeshParticleRenderer : MonoBehaviour {
	public GameObject mesh;
	public int poolCount;
	
	protected ParticleEmitter pe;
	protected GameObject[] meshes;
	protected float[] energies;
	protected int idx;
	
	// Use this for initialization
	void Start ()
	{
		pe = GetComponent<ParticleEmitter>();
		meshes = new GameObject[poolCount];
		energies = new float[poolCount];
		for(int i = 0; i < poolCount; i++)
		{
			meshes[i] = (GameObject)GameObject.Instantiate(mesh);
			GameUtil.setActiveState(meshes[i], false);
			meshes[i].transform.parent = transform;
			energies[i] = 0;
		}
		idx = 0;
	}
	
	void LateUpdate()
	{
		if (pe.particleCount > 0)
		{
			foreach (Particle p in pe.particles)
			{
				GameUtil.setActiveState(meshes[idx], true);
				meshes[idx].transform.position = p.position;
				meshes[idx].transform.localScale = p.size * Vector3.one;
				meshes[idx].GetComponent<Renderer>().material.color = p.color;
				meshes[idx].GetComponent<Rigidbody>().angularVelocity = Random.onUnitSphere * p.angularVelocity;
				meshes[idx].GetComponent<Rigidbody>().velocity = p.velocity;
				energies[idx] = p.startEnergy;
				idx++;
				// The pool is used round-robin, so when more particles arrive than poolCount, the
				// oldest meshes are taken over.
				if (idx >= poolCount)
				{
					idx = 0;
				}
			}
			
			// Clearing the emitter's particles means each particle becomes a mesh only once.
			pe.particles = null;
		}
		
		for(int i = 0; i < poolCount; i++)
		{
			if (energies[i] > 0)
			{
				energies[i] -= Time.deltaTime;
				if (energies[i] <= 0)
				{
					GameUtil.setActiveState(meshes[i], false);
				}
			}
		}
	}
}
