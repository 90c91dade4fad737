/*
 * Stands in for Vectrosity's VectorLine (line-drawing plug-in). Inert: it keeps the line's points
 * and the GameObject (with a renderer) that would show it, and draws nothing.
 */
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public Vector2[] points2;
		public GameObject vectorObject;
		public string endCap;

		public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType)
		{
			points2 = points;
			vectorObject = new GameObject(name);
			vectorObject.AddComponent<MeshRenderer>();
		}

		// Registers a named end cap style; nothing is drawn, so nothing is kept.
		public static void SetEndCap(string name, EndCap capType, Material material, params Texture2D[] textures)
		{
		}

		public void Draw()
		{
		}

		public void ZeroPoints()
		{
			for (var i = 0; i < points2.Length; i++)
			{
				points2[i] = Vector2.zero;
			}
		}

		public void Resize(int newCount)
		{
			var points = new Vector2[newCount];
			System.Array.Copy(points2, points, System.Math.Min(newCount, points2.Length));
			points2 = points;
		}

		public void Resize(Vector2[] newPoints)
		{
			points2 = newPoints;
		}
	}
}
