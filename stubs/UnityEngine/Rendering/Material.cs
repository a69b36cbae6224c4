// Stand-in for UnityEngine's Material (holds colour, shader, texture and texture offsets); the real engine is not available here.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Material holding colour, shader, texture and per-name texture offsets; HasProperty knows
	/// only _Color, _MainTex and offsets already set.
	/// </summary>
	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, Vector2> o in source.offsets) offsets[o.Key] = o.Value;
		}
		public bool HasProperty(string propertyName) => propertyName == "_Color" || propertyName == "_MainTex" || offsets.ContainsKey(propertyName);
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 o) ? o : Vector2.zero;
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
	}
}
