// Stand-in for UnityEngine.Random (Unity engine): the engine's global pseudo-random source.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// Not Unity API: lets the engine stand-in (host/Engine.Reset) make runs reproducible.
		internal static void Reseed(int seed) { rng = new System.Random(seed); }

		// 0..1, both ends included
		public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min inclusive, max exclusive; min == max gives min; min > max gives a value in (max, min]
		public static int Range(int min, int max)
		{
			if (min < max) return min + (int)(NextUInt() % (uint)(max - min));
			if (min > max) return min - (int)(NextUInt() % (uint)(min - max));
			return min;
		}

		static uint NextUInt() { return (uint)rng.NextInt64(0, 0x100000000L); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = (float)(rng.NextDouble() * 2.0 * Math.PI), r = (float)Math.Sqrt(value);
				return new Vector2((float)Math.Cos(a) * r, (float)Math.Sin(a) * r);
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = (float)(rng.NextDouble() * 2.0 * Math.PI), r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3((float)Math.Cos(a) * r, (float)Math.Sin(a) * r, z);
			}
		}

		public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); } }
	}
}
