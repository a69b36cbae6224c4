/*
 * Each time the object is enabled, its particle system is cleared and emission is turned back on.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class Bloody : MonoBehaviour {

	public void OnEnable () {
		gameObject.GetComponent<ParticleSystem>().Clear(true);
		gameObject.GetComponent<ParticleSystem>().enableEmission = true;
    }
}
