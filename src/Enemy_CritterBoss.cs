/*
 * Boss run by a state field and a loop of coroutines chained through iTween oncomplete callbacks.
 * Reveal fades it in and then calls StartBattle, which starts GoHome. GoHome moves to the first
 * waypoint and then fires a volley sequence whose next step is FollowPath. FollowPath runs the
 * whole path and fires a sequence whose next step is GoHome, so the two alternate. From the second
 * GoHome on, critters spawn while the state stays GoHome. Update derives shootSpeedMultiplier from
 * health, and that value scales shot delay, path speed and spawn delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy_CritterBoss : Enemy_Base {
	
	public GameObject projectile;
	public HUDRenderer hudRenderer;
	public Cannon[] cannons;
	public GameObject[] path;
	public GameObject[] critterSpawn;
	public GameObject bloodPrefab;

	enum CritterBossState {
		Initial,
		Shoot,
		GoHome,
		Wait,
		FollowPath
	}
	
	/// <summary>
	/// SpawnCritters polls this, and Wait marks the pauses between moves.
	/// </summary>
	CritterBossState state = CritterBossState.Initial;
	
	float shootDelay = 2;
	float shootSpeedMultiplier = 1;

	// for shooting home
	Vector3[] vPath;
	
	bool started = false;
	
	List<GameObject> spawnedCritters;
	bool firstCycle = true;
	int spawnCount;

	public SinMove_VLS cannonMovement;
	public Shield cannonShield;
	protected Transform barrel;
	
	public float startingHealth = 200f;
	public string nextLevelName = "Uphill";
	
	void Awake () {
		base.Awake();
		invincibleOnHit = true;
		barrel = transform.Find("Barrel");
		
		// Waypoint positions are captured once here, so moving the waypoints later doesn't change
		// the path.
		BuildPath();
		
		spawnedCritters = new List<GameObject>();
		iTween.Init(gameObject);
	}
	
	void Start () {
        health = startingHealth;
		base.Start();
        startingHealth = health;
	}
	
	void SetState(CritterBossState state) {
		this.state = state;
	}
	
	IEnumerator ShootSequence(CritterBossState nextState) {
		// Clearing this lets every later GoHome spawn critters.
		firstCycle = false;
		state = CritterBossState.Wait;
		yield return new WaitForSeconds(2);
		state = CritterBossState.Shoot;
		// The integer Random.Range excludes its upper bound, giving 3 to 5 volleys, or 6 to 8 at
		// half health or below.
		int max = Random.Range(3, 6);
		if (health <= startingHealth / 2) {
			max = Random.Range(6, 9);
		}
		// With both multipliers at 1 the delay is 2 s. At zero health the multiplier is 0.4,
		// giving 0.8 s.
		float currShootDelay = shootDelay * (shootSpeedMultiplier / speedMultiplier);
		for (int i = 0; i < max; i++) {
			// Above half health the fans alternate 3 and 2 shots; below half, each fan has a
			// random 3 to 5 shots.
			if (health > startingHealth / 2) {
				if (i % 2 == 0) {
					DoShoot(3);
				}
				else {
					DoShoot(2);
				}
			}
			else {
				DoShoot(Random.Range(3, 6));
			}
			if (i < max)
			    yield return new WaitForSeconds(currShootDelay);
		}
		// Only GoHome and FollowPath continue the loop; any other state ends it here.
		switch (nextState) {
		case CritterBossState.GoHome:
			StartCoroutine(GoHome());
			break;
		case CritterBossState.FollowPath:
			StartCoroutine(FollowPath());
			break;
		}
	}
	
	void StartShootSequence(CritterBossState nextState) {
		StartCoroutine(ShootSequence(nextState));
	}
	
	IEnumerator GoHome() {
		state = CritterBossState.Wait;
		yield return new WaitForSeconds(2);
		state = CritterBossState.GoHome;
		if (!firstCycle)
			StartCoroutine(SpawnCritters());
		
		Hashtable args = new Hashtable();
		args.Add("speed", 20f);
		args.Add("easetype", iTween.EaseType.linear);
		args.Add("position", vPath[0]);
		// iTween calls StartShootSequence by name, passing FollowPath, once the boss arrives.
		args.Add("oncomplete", "StartShootSequence");
		args.Add("oncompleteparams", CritterBossState.FollowPath);
		iTween.MoveTo(gameObject, args);
	}
	
	IEnumerator FollowPath() {
		state = CritterBossState.Wait;
		yield return new WaitForSeconds(1);
		state = CritterBossState.FollowPath;
		
		Hashtable args = new Hashtable();
		args.Add("path", vPath);
		args.Add("easetype", iTween.EaseType.linear);
		// Speed rises as health falls: a ratio of 0.4 gives 25 / 0.4 = 62.5.
		args.Add("speed", 25 / (shootSpeedMultiplier / speedMultiplier));
		args.Add("oncomplete", "StartShootSequence");
		args.Add("oncompleteparams", CritterBossState.GoHome);
		iTween.MoveTo(gameObject, args);
	}
	
	/// <summary>
	/// iTween fades to full alpha and then calls StartBattle by name.
	/// </summary>
	void Reveal() {
		Hashtable args = new Hashtable();
		args.Add("alpha", 1f);
		args.Add("time", 1f);
		args.Add("includechildren", false);
		args.Add("oncomplete", "StartBattle");
		iTween.FadeTo(gameObject, args);
	}
	
	void StartBattle() {
		// Collider and damage triggers stay off until the fade-in ends, so the boss can't be hurt
		// or hurt anyone before then.
		GetComponent<Collider2D>().enabled = true;
		transform.FindChild("PlayerDamageTriggers").gameObject.SetActive(true);
		started = true;
		StartCoroutine(GoHome());
		foreach (Cannon c in cannons) {
			c.gameObject.SetActive(true);
			c.StartShooting();
		}

		if (cannonMovement) {
			cannonMovement.enabled = true;
		}
	}
	
	void Update () {
		// Goes from 1.0 at full health through 0.7 at half health down to 0.4 at zero.
		shootSpeedMultiplier = ((0.4f) + ((health / startingHealth) / 1.666f));
		if (hudRenderer) {
			hudRenderer.bossHealth = health / startingHealth;
		}
	}
	
	void BuildPath() {
		List<Vector3> posList = new List<Vector3>();
		foreach (GameObject waypoint in path) {
			posList.Add(waypoint.transform.position);
		}
		vPath = posList.ToArray();	
	}
	
	void SpawnProjectile(Vector2 projDir) {
		// Projectiles are pooled by prefab name and reset before the force is applied.
		GameObject projObj = ObjectPool.instance.GetObjectForType(projectile.name, false);
		Projectile proj = projObj.GetComponent<Projectile>();
		proj.transform.position = barrel.position;
		proj.Reset();
		Rigidbody2D rb = projObj.GetComponent<Rigidbody2D>();
		rb.AddForce(projDir * Global.Instance.ProjectileSpeed * 0.6f );
	}
	
	void DoShoot(int count) {
		if (player != null) {
			Vector2 dir = player.transform.position - barrel.position;
			dir.Normalize();
			// Shots fan symmetrically at ±22.5° and ±45° around the aim direction. Counts other
			// than 2 to 5 fire nothing.
			switch (count) {
			case 2:
				SpawnProjectile(Quaternion.AngleAxis(-22.5f, Vector3.back) * dir);
				SpawnProjectile(Quaternion.AngleAxis(22.5f, Vector3.back) * dir);
				break;
			case 3:
				SpawnProjectile(dir);
				SpawnProjectile(Quaternion.AngleAxis(-45f, Vector3.back) * dir);
				SpawnProjectile(Quaternion.AngleAxis(45f, Vector3.back) * dir);
				break;
			case 4:
				SpawnProjectile(Quaternion.AngleAxis(-45f, Vector3.back) * dir);
				SpawnProjectile(Quaternion.AngleAxis(-22.5f, Vector3.back) * dir);
				SpawnProjectile(Quaternion.AngleAxis(22.5f, Vector3.back) * dir);
				SpawnProjectile(Quaternion.AngleAxis(45f, Vector3.back) * dir);
				break;
			case 5:
				SpawnProjectile(Quaternion.AngleAxis(-45f, Vector3.back) * dir);
				SpawnProjectile(Quaternion.AngleAxis(-22.5f, Vector3.back) * dir);
				SpawnProjectile(dir);
				SpawnProjectile(Quaternion.AngleAxis(22.5f, Vector3.back) * dir);
				SpawnProjectile(Quaternion.AngleAxis(45f, Vector3.back) * dir);
				break;
			}
		}
	}

    /// <summary>
    /// Halves the value for each spawn past the first: with base 100, spawnCount 2 gives 50 and 3
    /// gives 25. Anything under 25 becomes 0, so spawnCount 4 gives 12, which becomes 0.
    /// </summary>
    private int ReducePoints(int basePoints) {
        if (spawnCount > 1) {
            int points = basePoints / (int)Mathf.Pow(2, spawnCount - 1);
            if (points < 25) {
                points = 0;
            }
            return points;
        }
        return basePoints;
    }

	void SpawnCritter() {
		// Walking backwards lets RemoveAt drop dead or inactive critters without skipping any. At
		// most 4 stay alive at once.
		for (int i = spawnedCritters.Count - 1; i > -1; i--) {
			if (spawnedCritters[i] == null || !spawnedCritters[i].activeSelf) {
				spawnedCritters.RemoveAt(i);
			}
		}
		if (spawnedCritters.Count >= 4)
			return;

		GameObject critter = (GameObject)GameObject.Instantiate(critterSpawn[Random.Range(0, critterSpawn.Length)], barrel.position, Quaternion.identity);
		Enemy_Critter enemy = critter.GetComponent<Enemy_Critter>();
		spawnedCritters.Add(critter);
        enemy.pointsValue = ReducePoints(enemy.pointsValue);
		// Counted after ReducePoints, so the first two critters keep full points.
		spawnCount++;
	}
	
	IEnumerator SpawnCritters() {
		// The delay is fixed when the loop starts, and the loop ends once the state leaves GoHome.
		float spawnDelay = 1.5f * (shootSpeedMultiplier / speedMultiplier);
		while (state == CritterBossState.GoHome) {
			SpawnCritter();
			yield return new WaitForSeconds(spawnDelay);
		}
	}
	
	/// <summary>
	/// Damage is ignored until StartBattle sets started.
	/// </summary>
	public void Hit(GameObject other) {
		if (started) {
			base.Hit(other);
		}
	}
	
	protected override void DeathEvent() {
		AchievementManager.SetLevelAchievement(Application.loadedLevelName);
		
		if (hudRenderer) {
			hudRenderer.bossHealth = 0;
		}
		Global.Instance.FadeOutMusic();
        StateManager.Instance.SetLastLevel(Application.loadedLevelName);
		SaveGameManager.Load();
		if (!SaveGame.data.unlockedLevels.Contains(nextLevelName)) {
			SaveGame.data.unlockedLevels.Add(nextLevelName);
		}
		
		SaveGameManager.Save();
		
		StateManager.Instance.SetNextLevel(nextLevelName);
		Global.Instance.FadeToLevel("Stats", 3.0f);
		
		foreach (Cannon c in cannons) {
			c.StopShooting();
		}
		
		if (cannonMovement) {
			cannonMovement.enabled = false;
		}
		
		if (cannonShield) {
			cannonShield.gameObject.SetActive(false);
		}
	}
	
	public void Flap() {
		GetComponent<AudioSource>().Play();
	}
}
