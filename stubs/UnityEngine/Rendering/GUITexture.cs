// Stand-in for UnityEngine.GUITexture and GUIText (Unity engine, legacy screen-space GUI elements): store what
// is set, draw nothing.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}
}
