/*
 * Locked turret mini-boss whose grenade cannon and optional mover start on Reveal. Its grenade
 * fire speeds up as health drops. Death stops the mover, fades the music and points the main
 * camera at cameraTarget.
 */
using UnityEngine;

public class Enemy_TurretMiniBoss : Enemy_Turret
{
	public Cannon grenadeCannon;
	public HUDRenderer hudRenderer;
	public SinMove_VLS cannonMovement;
	public Transform cameraTarget;

	private float shootSpeedMultiplier = 1f;

	void Start()
	{
		health = startingHealth;
		base.Start();
		startingHealth = health;
		// Locking the turret keeps it from tracking the player. Only the grenade cannon and the
		// optional movement act.
		locked = true;
	}

	void Update()
	{
		shootSpeedMultiplier = 0.4f + (health / startingHealth  / 1.666f);
		if (hudRenderer)
		{
			hudRenderer.bossHealth = health / startingHealth;
		}
		grenadeCannon.frequencyMultiplier = shootSpeedMultiplier;
		base.Update();
	}

	void Reveal()
	{
		if(!triggered)
		{
			triggered = true;
			grenadeCannon.StartShooting();
			if(cannonMovement)
			{
				cannonMovement.enabled = true;
			}
		}
	}

	protected override void DeathEvent()
	{
		if(hudRenderer)
		{
			hudRenderer.bossHealth = 0;
		}
		if(cannonMovement)
		{
			cannonMovement.enabled = false;
		}
		Global.Instance.FadeOutMusic();
		Camera.main.GetComponent<ICameraFollow>().Target = cameraTarget;
	}

	/// <summary>
	/// Hits before Reveal are ignored.
	/// </summary>
	public void Hit(GameObject other)
	{
		if(triggered)
		{
			base.Hit(other);
		}
	}

	void OnBecameVisible()
	{
	}
}
