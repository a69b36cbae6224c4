// Stand-in for UnityEngine's Renderer (holds material, sorting and visibility; draws nothing); the real engine is not available here.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] Material owned;
		public bool enabled { get; set; } = true;
		[field: NonSerialized] public bool isVisible { get; internal set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Bounds bounds => new Bounds(transform.position, BoundsSize);
		internal virtual Vector3 BoundsSize => new Vector3(1f, 1f, 0f);
		public Material sharedMaterial { get => shared ??= new Material(); set => shared = value; }
		public Material material
		{
			get
			{
				if (owned == null || (object)owned != shared) owned = shared = new Material(sharedMaterial);
				return owned;
			}
			set => owned = shared = value;
		}
	}
}
