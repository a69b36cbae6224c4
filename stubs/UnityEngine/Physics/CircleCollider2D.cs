// Stand-in for UnityEngine's CircleCollider2D (a circle scaled by the transform's largest axis); the real engine is not available here.
using System;

namespace UnityEngine
{
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override bool IsCircle { get { return true; } }
		internal override Vector2 Half
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
				return new Vector2(r, r);
			}
		}
	}
}
