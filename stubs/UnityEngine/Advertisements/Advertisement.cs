// Stand-in for UnityEngine.Advertisements (Unity Ads plug-in): an ad service that is always ready and finishes
// every ad it is asked to show, reporting ShowResult.Finished to the caller's callback at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode)
		{
		}

		public static bool isReady() => true;

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
