/*
 * Starts every listed cannon when a Player-tagged collider enters; cannons already firing ignore
 * the repeat.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class CannonTrigger : MonoBehaviour {
	public Cannon[] cannons;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			foreach(Cannon canon in cannons)
				canon.StartShooting();
		}
	}
}
