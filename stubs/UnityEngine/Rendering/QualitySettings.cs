// Stand-in for UnityEngine.QualitySettings (Unity engine): the usual list of quality level names; setting a
// level only records it.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level;

		public static string[] names => new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
	}
}
