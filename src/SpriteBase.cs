/*
 * Holds the direction a sprite faces, right by default, hidden from the inspector.
 */
using UnityEngine;

public class SpriteBase : MonoBehaviour {

	[HideInInspector]
	public enum facing {Right, Left};
	[HideInInspector]
	public facing facingDir = facing.Right;

}
