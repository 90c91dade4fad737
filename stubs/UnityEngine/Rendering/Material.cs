// Stand-in for UnityEngine.Material (Unity engine): renders nothing, stores the colours, floats, vectors and
// textures set on it by property name and gives them back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Material()
		{
			shader = Shader.Find("Standard");
		}

		// The per-renderer copy that Renderer.material hands out.
		internal Material(Material source)
		{
			name = source.name + " (Instance)";
			shader = source.shader;
			renderQueue = source.renderQueue;
			props = new Dictionary<string, object>(source.props);
		}

		public Color color
		{
			get => GetColor("_Color");
			set => SetColor("_Color", value);
		}

		public Texture mainTexture
		{
			get => Get<Texture>("_MainTex");
			set => SetTexture("_MainTex", value);
		}

		/// <summary>
		/// Any name set before counts as a property here, and _Color and _MainTex always do, unlike
		/// Unity, which answers from the material's shader.
		/// </summary>
		public bool HasProperty(string propertyName) => propertyName == "_Color" || propertyName == "_MainTex" || props.ContainsKey(propertyName);

		public Color GetColor(string propertyName)
		{
			object o;
			if (props.TryGetValue(propertyName, out o) && o is Color) return (Color)o;
			return propertyName == "_Color" ? Color.white : default(Color);
		}

		public void SetColor(string propertyName, Color value) => props[propertyName] = value;

		public float GetFloat(string propertyName) => Get<float>(propertyName);

		public void SetFloat(string propertyName, float value) => props[propertyName] = value;

		public void SetVector(string propertyName, Vector4 value) => props[propertyName] = value;

		public void SetTexture(string propertyName, Texture value) => props[propertyName] = value;

		public void SetTextureOffset(string propertyName, Vector2 offset) => props[propertyName + "#offset"] = offset;

		T Get<T>(string propertyName)
		{
			object o;
			return props.TryGetValue(propertyName, out o) && o is T ? (T)o : default(T);
		}
	}
}
