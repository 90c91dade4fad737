// Stand-in for UnityEngine.AnimationClip (Unity engine): keeps its curves and wrap mode; its length is its last key time. Animates nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public bool legacy;
		public WrapMode wrapMode;
		List<AnimationCurve> curves = new List<AnimationCurve>();

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (curve != null) curves.Add(curve);
		}

		internal float length
		{
			get
			{
				float len = 0f;
				foreach (AnimationCurve c in curves) len = Math.Max(len, c.lastKeyTime);
				return len;
			}
		}
	}
}
