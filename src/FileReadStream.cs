/*
 * Typed binary reader over a BinaryReader, reading back what FileWriteStream wrote.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Wraps a BinaryReader, and each read must match the type that FileWriteStream wrote at the same
/// place in the stream, because the data carries no type markers.
/// </summary>
public class FileReadStream
{
	protected BinaryReader br;

	public FileReadStream(BinaryReader br)
	{
		this.br = br;
	}

	public void close()
	{
		br.Close();
	}

	public byte readByte()
	{
		return br.ReadByte();
	}

	public int readInt()
	{
		return br.ReadInt32();
	}

	public float readFloat()
	{
		return br.ReadSingle();
	}

	public string readString()
	{
		return br.ReadString();
	}

	public Vector3 readVector3()
	{
		float x = br.ReadSingle();
		float y = br.ReadSingle();
		float z = br.ReadSingle();
		return new Vector3(x, y, z);
	}

	public int[] readIntArray()
	{
		// Each array starts with an Int32 element count, and a count of zero gives an empty array.
		int[] a = new int[br.ReadInt32()];
		for (int i = 0; i < a.Length; i++)
		{
			a[i] = br.ReadInt32();
		}
		return a;
	}

	public Vector2[] readVector2Array()
	{
		Vector2[] a = new Vector2[br.ReadInt32()];
		for (int i = 0; i < a.Length; i++)
		{
			// x is read before y, matching the x, y pairs that writeVector2Array writes.
			float x = br.ReadSingle();
			a[i] = new Vector2(x, br.ReadSingle());
		}
		return a;
	}

	public Vector3[] readVector3Array()
	{
		Vector3[] a = new Vector3[br.ReadInt32()];
		for (int i = 0; i < a.Length; i++)
		{
			a[i] = readVector3();
		}
		return a;
	}
}
