/*
 * Places a held object under its parent using inspector values: a local offset, Euler angles and a
 * uniform scale. A separate first-person set of values applies only when enableFirstPerson is on.
 * The static helpers look the component up on the object itself and do nothing when it is absent,
 * so callers can pass any object. Two further helpers steer a physics-driven object's rotation.
 * One snaps it to configured angles during a frame update, and the other adds a righting torque
 * during a fixed update; both use the object's Rigidbody.
 */
using UnityEngine;


public class MountInfo : MonoBehaviour
{
	public Vector3	mountOffset;
	public Vector3	mountAngles;
	
	public bool		enableFirstPerson;
	public Vector3	mountOffsetFirst;
	public Vector3	mountAnglesFirst;

	public float scale = 1.0f;
	public float scaleFirstPerson = 1.0f;

	public void configure(GameObject obj)
	{
		configure(obj, false);
	}

	/// <summary>
	/// Position and rotation are always reset, but scale only when doScale is true, so the
	/// one-argument overload keeps the object's current scale.
	/// </summary>
	public void configure(GameObject obj, bool doScale)
	{
		obj.transform.localPosition = mountOffset;
		obj.transform.localRotation = Quaternion.Euler(mountAngles);
		if (doScale)
		{
			obj.transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	public void configureRotation(GameObject obj)
	{
		obj.transform.localRotation = Quaternion.Euler(mountAngles);
	}

	public void configureScale(GameObject obj)
	{
		obj.transform.localScale = new Vector3(scale, scale, scale);
	}

	/// <summary>
	/// Only the rotation is applied here; position and scale stay as the caller left them.
	/// </summary>
	public static void configureWorldIfExists(GameObject obj)
	{
		MountInfo info = obj.GetComponent<MountInfo>();
		if (info != null)
		{
			info.configureRotation(obj);
		}
	}

	public static void configureIfExists(GameObject obj)
	{
		configureIfExists(obj, false);
	}

	public static void configureIfExists(GameObject obj, bool doScale)
	{
		MountInfo info = obj.GetComponent<MountInfo>();
		if (info != null)
		{
			info.configure(obj, doScale);
		}
	}

	/// <summary>
	/// Does nothing unless the component exists and enableFirstPerson is set, so objects without
	/// first-person values keep whatever configure gave them.
	/// </summary>
	public static void configureFirstPersonIfExists(GameObject obj)
	{
		MountInfo info = obj.GetComponent<MountInfo>();
		if (info != null && info.enableFirstPerson)
		{
			obj.transform.localPosition = info.mountOffsetFirst;
			obj.transform.localRotation = Quaternion.Euler(info.mountAnglesFirst);
			obj.transform.localScale = info.scaleFirstPerson * Vector3.one;
		}
	}

	public static void stabilizeRotationForceUpdate(GameObject obj)
	{
		MountInfo info = obj.GetComponent<MountInfo>();
		if (info != null)
		{
			// eulerAngles gives each angle in 0..360, so an x above 180 is moved into the negative
			// range, e.g. 350 becomes -10.
			Vector3 v = obj.transform.rotation.eulerAngles;
			if (v.x > 180.0f)
			{
				v.x -= 360.0f;
			}
			
			if (v.z > 360.0f)
			{
				v.z -= 360.0f;
			}
			
			Vector3 v2 = v;

			// An axis takes the configured angle only where the offset on that axis is non-zero;
			// other axes keep the current angle and add nothing to the difference.
			if (info.mountOffset.x != 0.0f)
			{
				v2.x = info.mountAngles.x;
			}

			if (info.mountOffset.y != 0.0f)
			{
				v2.y = info.mountAngles.y;
			}
			
			if (info.mountOffset.z != 0.0f)
			{
				v2.z = info.mountAngles.z;
			}
			
			Vector3 diff = v2 - v;
			if (diff.x >= 360.0f)
			{
				diff.x -= 360.0f;
			}
			
			if (diff.z >= 360.0f)
			{
				diff.z -= 360.0f;
			}
			
			// Snaps only when the correction exceeds 30 degrees: a diff of (20,25,0), magnitude
			// about 32, snaps, while (20,20,0), about 28, is left alone. Zeroing angular velocity
			// stops the body spinning straight back.
			if (diff.magnitude > 30.0f)
			{
				MonoBehaviour.print("Diff: " + diff);
				obj.transform.rotation = Quaternion.Euler(v2);
				obj.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
		}
	}
	
	public static void stabilizeRotationForceFixedUpdate(GameObject obj)
	{
		MountInfo info = obj.GetComponent<MountInfo>();
		if (info != null)
		{
			float Ts = 1.0f;
			float Zeta = 3.0f;
			// Predicts where the up axis will point after turning by the current angular speed
			// times Ts/Zeta, then crosses it with world up, giving an axis whose length grows with
			// tilt; torque along it, scaled by Zeta squared (9), turns the object back upright.
			Vector3 vCurrent = Quaternion.AngleAxis(obj.GetComponent<Rigidbody>().angularVelocity.magnitude * Mathf.Rad2Deg * Ts / Zeta, obj.GetComponent<Rigidbody>().angularVelocity) * obj.transform.up;
			Vector3 vError = Vector3.Cross(vCurrent, Vector3.up);
			obj.GetComponent<Rigidbody>().AddTorque((vError * Zeta) * Zeta);
		}
	}
}
