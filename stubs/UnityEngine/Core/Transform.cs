// Stand-in for UnityEngine.Transform (Unity engine): the position/rotation/scale hierarchy, with local and world
// values kept consistent as Unity does (a child keeps its world pose when its parent is set).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentField == null ? localPos : parentField.TransformPoint(localPos); }
			set { localPos = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentField == null ? localRot : parentField.rotation * localRot; }
			set { localRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentField == null ? localScl : Vector3.Scale(parentField.lossyScale, localScl); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get {
				Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentField == null ? m : parentField.localToWorldMatrix * m;
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentField == null ? v : parentField.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentField == null ? p : parentField.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(div(v.x, localScl.x), div(v.y, localScl.y), div(v.z, localScl.z));
		}
		static float div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { position += TransformDirection(translation); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Vector3 worldAxis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
			rotation = Quaternion.AngleAxis(angle, worldAxis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
		public void RotateAroundLocal(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		// Setting the parent keeps the world pose, as in Unity.
		public Transform parent
		{
			get { return parentField; }
			set {
				if (value == parentField) return;
				Vector3 pos = position; Quaternion rot = rotation; Vector3 scl = lossyScale;
				bool wasActive = gameObject.activeInHierarchy;
				attachTo(value);
				position = pos; rotation = rot;
				localScl = value == null ? scl : new Vector3(div(scl.x, value.lossyScale.x), div(scl.y, value.lossyScale.y), div(scl.z, value.lossyScale.z));
				Engine.activeChanged(gameObject, wasActive);
			}
		}
		internal void attachTo(Transform newParent)
		{
			if (parentField != null) parentField.children.Remove(this);
			parentField = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentField) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
