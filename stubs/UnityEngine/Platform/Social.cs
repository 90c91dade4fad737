// Stand-in for UnityEngine.Social (Unity engine, platform achievements): there is no platform service, so the
// achievements UI shows nothing and every progress report answers "not reported".
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ShowAchievementsUI()
		{
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}
}
