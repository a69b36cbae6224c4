// Stand-in for UnityEngine's SpriteRenderer (holds sprite and colour; draws nothing); the real engine is not available here.
using System;

namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
		internal override Vector3 BoundsSize
		{
			get
			{
				Vector2 s = sprite != null ? sprite.size : new Vector2(1f, 1f);
				Vector3 k = transform.lossyScale;
				return new Vector3(s.x * Math.Abs(k.x), s.y * Math.Abs(k.y), 0f);
			}
		}
	}
}
