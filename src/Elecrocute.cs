using UnityEngine;

/// <summary>
/// Marks an electrocution effect attached to an enemy, so a pooled critter can find and remove it
/// when reused. Holds no behaviour of its own.
/// </summary>
public class Elecrocute : MonoBehaviour {
}
