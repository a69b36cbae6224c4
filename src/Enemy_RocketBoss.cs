/*
 * Once revealed, this boss moves up or down and sways sideways, and its cannons fire faster as
 * health drops. Each time it leaves view its cannons stop. After 0.5 seconds SetNewDirection flips
 * it, moves it to a random x near its start, aims the cannons and restarts them, and missile
 * cannons join at half health. Death unlocks the next level and fades to the stats scene.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody2D))]
public class Enemy_RocketBoss : Enemy_Base
{
	public float startingHealth = 40;
	public float speed = 15;
	public float positionRange = 10;
	public HUDRenderer hudRenderer;

	public Cannon[] missileCannons;
	public Cannon[] projectileCannons;
	private float shootSpeedMultiplier = 1f;

	public Sprite defaultSprite, openSprite;

	private bool triggered = false;
	private Vector2 direction;
	private Vector2 startPos;
	private float time;

	void Start()
	{
		// health is seeded before base.Start and read back after it, so startingHealth ends as
		// whatever health holds once base.Start returns.
		health = startingHealth;
		base.Start ();
		startingHealth = health;
		startPos = transform.position;
	}

	void Awake()
	{
		base.Awake();
		direction = new Vector2(0, -1);
	}

	public void Reveal()
	{
		if(triggered)
		{
			return;
		}
		triggered = true;
	}

	void Update()
	{
		if(!triggered)
		{
			return;
		}
		// Maps health to 0.5–1.0: full gives 1, half 0.75, zero 0.5; lower values shorten cannon
		// waits and raise speed.
		shootSpeedMultiplier = 0.5f + (health / startingHealth * 0.5f);
		if(hudRenderer)
		{
			hudRenderer.bossHealth = health / startingHealth;
		}
		foreach(Cannon c in projectileCannons) c.frequencyMultiplier = shootSpeedMultiplier;
		foreach(Cannon c in missileCannons) c.frequencyMultiplier = shootSpeedMultiplier;

		transform.position = new Vector2(transform.position.x + Mathf.Cos(time) * 5 * Time.deltaTime, transform.position.y);
		// Speed is divided by the multiplier: speed 15 moves at 15 units per second at full health
		// and 30 at zero health.
		GetComponent<Rigidbody2D>().velocity = direction * (speed * 1 / shootSpeedMultiplier);
		time += Time.deltaTime;
	}

	private IEnumerator SetNewDirection()
	{
		yield return new WaitForSeconds(0.5f);
		direction = new Vector2(direction.x, direction.y * -1);
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * -1, transform.localScale.z);
		transform.position = new Vector2(startPos.x + Random.Range(-positionRange, positionRange), transform.position.y);
		// Clamping turns the flipped y scale into a sign, so the cannons aim at 90 or -90 degrees.
		foreach(Cannon c in projectileCannons) c.angleOffset = 90 * Mathf.Clamp(transform.localScale.y, -1, 1);
		foreach(Cannon c in missileCannons) c.angleOffset = 90 * Mathf.Clamp(transform.localScale.y, -1, 1);
		foreach(Cannon c in projectileCannons) c.StartShooting();
		if(health <= startingHealth / 2)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = openSprite;
			foreach(Cannon c in missileCannons) c.StartShooting();
		}
	}

	protected override void DeathEvent ()
	{
		const string nextLevel = "Desert";

		Global.Instance.FadeOutMusic();
		AchievementManager.SetLevelAchievement(Application.loadedLevelName);
		if(hudRenderer)
		{
			hudRenderer.bossHealth = 0;
		}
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

	void OnBecameInvisible()
	{
		// Repositioning starts only while the object is active; the cannons stop either way.
		if(gameObject.activeSelf)
		{
			StartCoroutine(SetNewDirection());
		}
		foreach(Cannon c in projectileCannons) c.StopShooting();
		foreach(Cannon c in missileCannons) c.StopShooting();
	}
}
