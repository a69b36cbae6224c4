/*
 * Once revealed, this turret boss alternates two 10.5-second modes. Regular mode fires the regular
 * cannon, plus the grenade cannon below half health. Spray mode stops tracking and spins the
 * turret while the spray cannon fires. After each spray phase the powerup cannon fires once if an
 * active player with lives left holds a Pistol. Death unlocks the next level and fades to the
 * stats scene.
 */
using UnityEngine;
using System.Collections;

public class Enemy_TurretBoss : Enemy_Turret
{
	public Cannon regularCannon, grenadeCannon, sprayCannon, powerupCannon;
	public AudioClip modeChangeClip;
	public HUDRenderer hudRenderer;
	private bool spray = false;
	private int rotationDirection = 1;
	private float rotationSpeed = 75;
	private float shootSpeedMultiplier = 1f;

	void Start()
	{
		health = startingHealth;
		base.Start();
		startingHealth = health;
	}

	private IEnumerator RegularShooting()
	{
		if(health < startingHealth * 0.5) grenadeCannon.StartShooting();
		regularCannon.StartShooting();
		yield return new WaitForSeconds(10.5f);
		regularCannon.StopShooting();
		if(health <= startingHealth * 0.5f) grenadeCannon.StopShooting();
		AudioHelper.PlayClipAt(modeChangeClip, transform.position);
		StartCoroutine(SprayShooting());
	}

	private IEnumerator SprayShooting()
	{
		if(Random.Range(0, 2) == 1) rotationDirection *= -1;
		spray = true;
		sprayCannon.StartShooting();
		yield return new WaitForSeconds(10.5f);
		sprayCannon.StopShooting();
		spray = false;
		AudioHelper.PlayClipAt(modeChangeClip, transform.position);
		StartCoroutine(RegularShooting());

		if (powerupCannon == null)
		{
			yield break;
		}

		foreach (var player in StateManager.Instance.GetPlayerAttributes())
		{
			if (player.active && player.lives > -1 && player.currWeapon is Pistol)
			{
				Debug.Log("Power-up cannon shoot");
				powerupCannon.ShootOnce();
				break;
			}
		}
	}

	void Update()
	{
		// A health ratio of 1 gives 0.4 + 0.6 = 1.0; zero health gives 0.4.
		shootSpeedMultiplier = 0.4f + (health / startingHealth  / 1.666f);
		if (hudRenderer)
		{
			hudRenderer.bossHealth = health / startingHealth;
		}

		if(!spray)
		{
			base.Update();
		}
		else
		{
			// Dividing by shootSpeedMultiplier makes the spin 2.5 times faster at zero health than
			// at full health.
			transform.Rotate(new Vector3(0, 0, rotationSpeed * rotationDirection * (speedMultiplier / shootSpeedMultiplier) * Time.deltaTime));
		}
	}

	void Reveal()
	{
		if(!triggered)
		{
			triggered = true;
			StartCoroutine(RegularShooting());
		}
	}

	protected override void DeathEvent()
	{
		const string nextLevel = "Mountain";
		AchievementManager.SetLevelAchievement(Application.loadedLevelName);
		if(hudRenderer)
		{
			hudRenderer.bossHealth = 0;
		}
		Global.Instance.FadeOutMusic();
		StateManager.Instance.SetLastLevel(Application.loadedLevelName);
		SaveGameManager.Load();
		if(!SaveGame.data.unlockedLevels.Contains(nextLevel))
		{
			SaveGame.data.unlockedLevels.Add(nextLevel);
		}
		SaveGameManager.Save();
		StateManager.Instance.SetNextLevel(nextLevel);
		Global.Instance.FadeToLevel("Stats", 3);
	}

	/// <summary>
	/// Damage is ignored until Reveal has run.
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
