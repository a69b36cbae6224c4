/*
 * A Projectile subtype with no members of its own.
 */
using UnityEngine;

public class EnemyProjectile : Projectile
{

}
