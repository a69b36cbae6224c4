/*
 * Flame hazard that, with pulse set, switches off and on every pulseInterval seconds. StopFlames
 * halts particles, sound and the collider. StartFlames restarts particles and sound, re-enables
 * the collider 0.2 seconds later and chains back to StopFlames. Without pulse it keeps its
 * starting state.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
[RequireComponent(typeof(CircleCollider2D))]
[RequireComponent(typeof(AudioSource))]
public class Enemy_AncientHead : MonoBehaviour
{
	private ParticleSystem ps;
	private CircleCollider2D col;
	private AudioSource _audio;
	public bool pulse;
	public float pulseInterval = 2;

	// Use this for initialization
	void Start ()
	{
		ps = GetComponent<ParticleSystem>();
		col = GetComponent<CircleCollider2D>();
		_audio = GetComponent<AudioSource>();
		if(pulse)
		{
			StartCoroutine(StopFlames());
		}
	}

	private IEnumerator EnableCollider()
	{
		yield return new WaitForSeconds(0.2f);
		col.enabled = true;
	}

	private IEnumerator StopFlames()
	{
		yield return new WaitForSeconds(pulseInterval);
		ps.Stop();
		_audio.Stop();
		col.enabled = false;
		StartCoroutine(StartFlames());
	}

	private IEnumerator StartFlames()
	{
		yield return new WaitForSeconds(pulseInterval);
		ps.Play();
		_audio.Play();
		StartCoroutine(EnableCollider());
		StartCoroutine(StopFlames());
	}
}
