/*
 * Blends a model from a captured pose (e.g. where the ragdoll fell) back into its animation:
 * captureSnapshot keeps the local pose of every bone under the model, animateBlend then moves each
 * bone from that pose to its animated pose over blendTime seconds. The model's skinned mesh and chest
 * body (setMesh) are not needed for that: the blend takes every transform under the model.
 */
using UnityEngine;

public class BoneBlender : MonoBehaviour
{
	protected Transform[] bones;
	protected Vector3[] snapPositions;
	protected Quaternion[] snapRotations;
	protected float timeBlendStart = -1f;
	protected float blendTime = 0f;

	public void setMesh(SkinnedMeshRenderer smr, Rigidbody chestBody) {
	}

	public void captureSnapshot() {
		bones = GetComponentsInChildren<Transform>();
		snapPositions = new Vector3[bones.Length];
		snapRotations = new Quaternion[bones.Length];
		for (int i = 0; i < bones.Length; i++) {
			snapPositions[i] = bones[i].localPosition;
			snapRotations[i] = bones[i].localRotation;
		}
	}

	public void animateBlend(float blendTime) {
		this.blendTime = blendTime;
		timeBlendStart = Time.time;
	}

	void LateUpdate() {
		if (timeBlendStart < 0f) {
			return;
		}
		float t = blendTime > 0f ? (Time.time - timeBlendStart) / blendTime : 1f;
		if (t >= 1f) {
			timeBlendStart = -1f;
			return;
		}
		for (int i = 1; i < bones.Length; i++) {
			if (bones[i] != null) {
				bones[i].localPosition = Vector3.Lerp(snapPositions[i], bones[i].localPosition, t);
				bones[i].localRotation = Quaternion.Slerp(snapRotations[i], bones[i].localRotation, t);
			}
		}
	}
}
