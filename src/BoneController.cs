/*
 * Tilts the bone it sits on (the spine of a model) by an angle offset, e.g. to aim up or down with
 * the camera; the offset is applied after animation, about the bone's local Z axis from its rest pose.
 */
using UnityEngine;

public class BoneController : MonoBehaviour
{
	public float angle = 0f;

	protected Quaternion restRotation;

	void Awake() {
		restRotation = transform.localRotation;
	}

	public void setAngleOffset(float angle) {
		this.angle = angle;
	}

	void LateUpdate() {
		transform.localRotation = restRotation * Quaternion.Euler(0f, 0f, angle);
	}
}
