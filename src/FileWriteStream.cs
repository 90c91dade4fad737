/*
 * Typed binary writer over a BinaryWriter. Save games write into a MemoryStream (ms), which
 * FileMgr then stores as a file; the mesh tree builders write straight to a file.
 */
using System.IO;
using UnityEngine;

public class FileWriteStream
{
	public MemoryStream ms;

	protected BinaryWriter bw;

	public FileWriteStream(BinaryWriter bw)
	{
		this.bw = bw;
		ms = bw.BaseStream as MemoryStream;
	}

	public void close()
	{
		bw.Flush();
		bw.Close();
	}

	public void writeByte(byte v)
	{
		bw.Write(v);
	}

	public void writeInt(int v)
	{
		bw.Write(v);
	}

	public void writeFloat(float v)
	{
		bw.Write(v);
	}

	public void writeString(string s)
	{
		bw.Write(s);
	}

	public void writeVector3(Vector3 v)
	{
		bw.Write(v.x);
		bw.Write(v.y);
		bw.Write(v.z);
	}

	public void writeIntArray(int[] a)
	{
		bw.Write(a.Length);
		foreach (int v in a)
		{
			bw.Write(v);
		}
	}

	public void writeVector2Array(Vector2[] a)
	{
		bw.Write(a.Length);
		foreach (Vector2 v in a)
		{
			bw.Write(v.x);
			bw.Write(v.y);
		}
	}

	public void writeVector3Array(Vector3[] a)
	{
		bw.Write(a.Length);
		foreach (Vector3 v in a)
		{
			writeVector3(v);
		}
	}
}
