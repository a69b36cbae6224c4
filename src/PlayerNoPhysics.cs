using UnityEngine;

/// <summary>
/// Has no members, so adding it changes nothing beyond tagging the object.
/// </summary>
public class PlayerNoPhysics : MonoBehaviour {

	// This entire scripts does nothing, O_o
}
