/*
 * Adds bloom and film-grain effects to this camera at start when enabled and not already present.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent (typeof (Camera))]
public class ImageEffectsManager : MonoBehaviour {

	public bool bloom = true;
	public bool grain = true;
	
	void Start () {
		if (this.bloom && !GetComponent<BloomOptimized>()) {
			this.gameObject.AddComponent<BloomOptimized>();	
		}
		if (this.grain && !GetComponent<NoiseAndGrain>()) {
			this.gameObject.AddComponent<NoiseAndGrain>();		
		}
	}
	
}
