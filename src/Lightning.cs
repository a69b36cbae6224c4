/*
 * Flashes an object by swapping its mesh material for lightningMat, and turning on an optional
 * light, for duration seconds. Every frequency seconds a coroutine rolls Random.Range(0,
 * randomChance) and fires only on 1, so randomChance 10 gives one chance in ten and 1 or less
 * never fires. It starts on enable with autoStart, or through StartLightning, and stops on
 * disable.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshRenderer))]
public class Lightning : MonoBehaviour {

	Material initialMat;

	public Material lightningMat;
	public Light light;
	public int randomChance = 10;
	public float frequency = 1f;
	public float duration = .25f;
	public bool autoStart = false;

	Material _lightningMat;

	void OnEnable () {
		// Only the first material is kept, so re-enabling after a disable mid-flash still restores
		// the normal material.
		if (!initialMat)
			initialMat = GetComponent<MeshRenderer>().material;

		if (autoStart)
			StartLightning();
	}

	void OnDisable () {
		StopAllCoroutines();
	}

	IEnumerator DoLightning() {
		yield return new WaitForSeconds(frequency);

		if (Random.Range(0, randomChance) == 1) {
			// Copying the texture offset stops the texture from jumping at the swap.
			lightningMat.SetTextureOffset("_MainTex", GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex"));
			yield return new WaitForEndOfFrame();
			GetComponent<MeshRenderer>().material = lightningMat;
			if (light)
				light.enabled = true;
			yield return new WaitForSeconds(duration);
			initialMat.SetTextureOffset("_MainTex", GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex"));
			yield return new WaitForEndOfFrame();
			GetComponent<MeshRenderer>().material = initialMat;
			if (light)
				light.enabled = false;
		}

		StartCoroutine(DoLightning());
	}

	public void StartLightning () {
		if (Debug.isDebugBuild)
			Debug.Log("StartLightning");

		StartCoroutine(DoLightning());
	}
}
