// Stand-in for UnityEngine.Shader (Unity engine): a named placeholder. Find hands back one Shader per name
// (never null), so shaders compare equal by name as the game expects.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

		public int maximumLOD { get; set; } = -1;

		public static Shader Find(string name)
		{
			Shader shader;
			if (!byName.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				byName[name] = shader;
			}
			return shader;
		}

		public static void WarmupAllShaders()
		{
		}
	}
}
