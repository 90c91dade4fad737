// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture (Unity engine): blank images with a size and
// no pixels. The default size is a small non-zero one so that code scaling by a texture's size stays finite.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 64;
		public int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
	}

	public class RenderTexture : Texture
	{
	}
}
