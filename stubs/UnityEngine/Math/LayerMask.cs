// Stand-in for UnityEngine's LayerMask (layer bit mask and the project's layer table); the real engine is not available here.
using System;

namespace UnityEngine {
	public struct LayerMask {
		internal int value;

		static readonly string[] names = new string[32];
		static LayerMask() {
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
			names[8] = "Ground"; names[9] = "OnewayPlatform"; names[10] = "MovingPlatform"; names[11] = "Crate";
			names[12] = "Enemy"; names[13] = "Player"; names[14] = "Gore"; names[15] = "Pickups"; names[16] = "Projectiles";
		}

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
	}
}
