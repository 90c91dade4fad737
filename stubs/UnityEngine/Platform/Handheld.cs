// Stand-in for UnityEngine.Handheld (Unity engine, mobile device services): plays no movie.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Hidden = 3 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => false;
	}
}
