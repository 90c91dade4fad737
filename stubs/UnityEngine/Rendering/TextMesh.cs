// Stand-in for UnityEngine.TextMesh, TextAnchor and TextAlignment (Unity engine): stores the text and its
// layout settings, draws nothing.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left, Center }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
	}
}
