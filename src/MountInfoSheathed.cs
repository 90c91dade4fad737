/*
 * Holds the local offset, Euler angles and uniform scale for an object's sheathed place and
 * applies them like the held mount, with no first-person set.
 */
using UnityEngine;


public class MountInfoSheathed : MonoBehaviour
{
	public Vector3	mountOffset;
	public Vector3	mountAngles;

	public float scale = 1.0f;

	public void configure(GameObject obj)
	{
		configure(obj, false);
	}

	public void configure(GameObject obj, bool doScale)
	{
		obj.transform.localPosition = mountOffset;
		obj.transform.localRotation = Quaternion.Euler(mountAngles);
		if (doScale)
		{
			obj.transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	public static void configureIfExists(GameObject obj)
	{
		configureIfExists(obj, false);
	}

	/// <summary>
	/// Searches the object and its children, so the values may sit on a child, yet they are always
	/// written to the object passed in.
	/// </summary>
	public static void configureIfExists(GameObject obj, bool doScale)
	{
		MountInfoSheathed info = obj.GetComponentInChildren<MountInfoSheathed>();
		if (info != null)
		{
			info.configure(obj, doScale);
		}
	}
}
