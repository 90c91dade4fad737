// Stand-in for UnityEngine.AnimationCurve (Unity engine): keys that really interpolate (linear; EaseInOut curves smooth).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve
	{
		List<float> times = new List<float>();
		List<float> values = new List<float>();
		bool smooth;

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			AnimationCurve curve = new AnimationCurve();
			curve.smooth = true;
			curve.AddKey(timeStart, valueStart);
			curve.AddKey(timeEnd, valueEnd);
			return curve;
		}

		public int AddKey(float time, float value)
		{
			int i = 0;
			while (i < times.Count && times[i] < time) i++;
			if (i < times.Count && times[i] == time) return -1;
			times.Insert(i, time);
			values.Insert(i, value);
			return i;
		}

		/// <summary>
		/// Keys are joined by straight lines, or by smoothstep for EaseInOut curves, where Unity
		/// gives keys added with AddKey smooth tangents.
		/// </summary>
		public float Evaluate(float time)
		{
			int n = times.Count;
			if (n == 0) return 0f;
			if (time <= times[0]) return values[0];
			if (time >= times[n - 1]) return values[n - 1];
			int i = 1;
			while (times[i] < time) i++;
			float u = (time - times[i - 1]) / (times[i] - times[i - 1]);
			if (smooth) u = u * u * (3f - 2f * u);
			return values[i - 1] + (values[i] - values[i - 1]) * u;
		}

		internal float lastKeyTime => times.Count > 0 ? times[times.Count - 1] : 0f;
	}
}
