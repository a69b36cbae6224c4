/*
 * A Projectile subtype that adds no behaviour of its own.
 */
using UnityEngine;

public class PlayerProjectile : Projectile {
}
