// Stand-in for UnityEngine.ParticleEmitter, Particle and ParticleSystem (Unity engine, legacy and Shuriken
// particles): store the emission switches, emit nothing, so an emitter holds only particles put into it.
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		public float size { get; set; }
		public Color color { get; set; }
		public float angularVelocity { get; set; }
		public float startEnergy { get; set; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		Particle[] list = new Particle[0];

		public Particle[] particles
		{
			get => (Particle[])list.Clone();
			set => list = value == null ? new Particle[0] : (Particle[])value.Clone();
		}

		public int particleCount => list.Length;

		public void ClearParticles() => list = new Particle[0];
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
	}
}
