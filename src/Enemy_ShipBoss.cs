/*
 * Boss made of turrets and rotating lasers. Reveal enables the turrets, their cannons and the
 * lasers, and records the summed turret health and the initial spin. Update scales turret fire by
 * remaining health and, at zero, ends the fight and fades to the stats scene. ChangeLaserDirection
 * keeps reversing the laser spin, sooner and faster as health falls.
 */
using UnityEngine;
using System.Collections;

public class Enemy_ShipBoss : MonoBehaviour
{
	public Enemy_Turret[] turrets;
	public Laser[] lasers;
	public ConstantRotation laserRotation;
	public HUDRenderer hudRenderer;
	private float speedMultiplier = 1f;
	private float startingHealth, startingLaserRotation;

	private bool triggered;
	private float time;

	public void Reveal()
	{
		if(triggered)
		{
			return;
		}

		// Each turret needs a child named Cannon and a Cannon component below it.
		foreach(Enemy_Turret turret in turrets)
		{
			turret.enabled = true;
			turret.transform.FindChild("Cannon").gameObject.SetActive(true);
			turret.GetComponentInChildren<Cannon>().StartShooting();
		}

		foreach(Laser l in lasers) l.gameObject.SetActive(true);
		laserRotation.enabled = true;
		hudRenderer.displayBossHealth = true;
		// Update divides by this sum, so the turrets must start with health above zero.
		startingHealth = CalculateHealth();
		if (Debug.isDebugBuild) Debug.Log("Starting Health: " + startingHealth);
		startingLaserRotation = laserRotation.degreesPerSecond;
		if (Debug.isDebugBuild) Debug.Log("Starting rotation: " +laserRotation.degreesPerSecond);
		triggered = true;
		StartCoroutine(ChangeLaserDirection());
	}

	private float CalculateHealth()
	{
		float health = 0;
		foreach(Enemy_Turret t in turrets)
		{
			// Destroyed turrets compare equal to null and count as zero.
			if (t != null)
			{
				health += t.Health;
			}
		}
		return health;
	}

	void Update()
	{
		if(!triggered)
		{
			return;
		}
		float health = CalculateHealth();
		speedMultiplier = 0.5f + (health / startingHealth * 0.5f);
		if(hudRenderer)
		{
			hudRenderer.bossHealth = health / startingHealth;
		}
		foreach(Enemy_Turret t in turrets)
		{
			if (t != null && t.gameObject.activeSelf)
			{
				t.GetComponentInChildren<Cannon>().frequencyMultiplier = speedMultiplier;
			}
		}

		// The end runs once: it clears triggered, so later frames stop above.
		if(health <= 0)
		{
			triggered = false;
			Global.Instance.FadeOutMusic();

			foreach(Laser l in lasers) l.gameObject.SetActive(false);

			// Achievement processing for this level.
			AchievementManager.SetLevelAchievement(Application.loadedLevelName);

			StateManager.Instance.SetLastLevel(Application.loadedLevelName);
			const string nextLevel = "Space";
			SaveGameManager.Load();
			if(!SaveGame.data.unlockedLevels.Contains(nextLevel))
			{
				SaveGame.data.unlockedLevels.Add(nextLevel);
			}
			SaveGameManager.Save();
			StateManager.Instance.SetNextLevel(nextLevel);
			Global.Instance.FadeToLevel("Stats", 3);
		}
	}

	private IEnumerator ChangeLaserDirection()
	{
		yield return new WaitForSeconds(10 * speedMultiplier);
		if (Debug.isDebugBuild) Debug.Log("ChangeLaserDirection");
		if (Debug.isDebugBuild) Debug.Log("speedMultiplier: " + speedMultiplier);
		// Example: an initial spin of 30 at half health (multiplier 0.75) targets 30 × 1.25 =
		// 37.5, negated when the current spin is positive, so each call reverses the spin.
		float targetRotation = Mathf.Abs(startingLaserRotation) * (2 - speedMultiplier);
		if (laserRotation.degreesPerSecond > 0)
		{
			targetRotation *= -1;
		}
		for(int i=0;i<10;++i)
		{
			// t runs 0 to 0.9 while the start value is re-read on each step, so the first step
			// changes nothing and the spin ends close to the target but not exactly on it.
			laserRotation.degreesPerSecond = Mathf.SmoothStep(laserRotation.degreesPerSecond, targetRotation, i / 10.0f);
			yield return new WaitForSeconds(0.2f * speedMultiplier);
		}

		StartCoroutine(ChangeLaserDirection());
	}
}
