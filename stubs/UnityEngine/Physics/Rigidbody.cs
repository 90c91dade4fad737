// Stand-in for UnityEngine.Rigidbody (Unity engine): forces change its velocity; Physics.step moves a non-kinematic,
// awake body by it each frame (with gravity when useGravity). No rotation.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

	public enum RigidbodyConstraints { None = 0 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		bool sleeping;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode.VelocityChange) velocity = velocity + force;
			else if (mode == ForceMode.Impulse) velocity = velocity + force / mass;
			else velocity = velocity + force * (Time.fixedDeltaTime / mass);
			sleeping = false;
		}

		/// <summary>
		/// The position is ignored and no torque results, unlike Unity, where a force applied away
		/// from the centre of mass also spins the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

		/// <summary>
		/// Does nothing, unlike Unity, which changes angularVelocity.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
		}

		public void MovePosition(Vector3 position) => transform.position = position;

		public bool IsSleeping() => sleeping;

		public void Sleep() => sleeping = true;

		public void WakeUp() => sleeping = false;
	}
}
