/*
 * Boss that waits for Reveal, then each frame faces the nearest player who is to its left, bobs,
 * and ties speedMultiplier, cannon rate and shot count to remaining health. It also keeps the
 * balls strung between itself and body. DoAngry loops: it drives ConstantVelocity while the growl
 * plays, then stops it for 6·speedMultiplier seconds. Below half health, hits start the secondary
 * cannons. DeathEvent unlocks "AlienShip", saves, and makes the balls non-kinematic so they fall.
 */
using UnityEngine;
using System.Collections;

public class Enemy_DinoBoss : Enemy_Base {
	
	public Cannon cannon;
	public Cannon[] secondaryCannons;
	public AudioClip growlClip;
	public HUDRenderer hudRenderer;

	float time = 0;
	Vector3 startingPos;
    bool triggered = false;
	
	public GameObject[] balls;
	public GameObject body;
	
	public float yCoeff = 10;
	public float startingHealth = 40;
	
	void Start() {
        health = startingHealth;
		base.Start();
		startingHealth = health;
		startingPos = transform.position;
	}
	
	public void Reveal() {
		if (triggered) return;
		
		triggered = true;
		StartCoroutine(StartShooting());
		StartCoroutine(DoAngry());
	}

	IEnumerator StartShooting() {
		// The main cannon opens fire only after the growl ends.
		yield return new WaitForSeconds(growlClip.length);
		cannon.enabled = true;
		cannon.StartShooting();
	}
	
	IEnumerator DoAngry() {
		ConstantVelocity cv = GetComponent<ConstantVelocity>();
		cv.triggered = true;
		AudioHelper.PlayClipAt(growlClip, transform.position);
		cv.scale = 1 / speedMultiplier;
		yield return new WaitForSeconds(growlClip.length);
		cv.triggered = false;
		yield return new WaitForSeconds(6 * speedMultiplier);
		// Loops by starting a fresh copy of itself, so the pause length picks up the current
		// speedMultiplier.
		StartCoroutine(DoAngry());
	}
	
	protected override void DeathEvent() {
		string nextLevel = "AlienShip";
        Global.Instance.FadeOutMusic();
        AchievementManager.SetLevelAchievement(Application.loadedLevelName);
        
		if (hudRenderer) {
			hudRenderer.bossHealth = 0;
		}

        StateManager.Instance.SetLastLevel(Application.loadedLevelName);
		SaveGameManager.Load();
		if (!SaveGame.data.unlockedLevels.Contains(nextLevel)) {
			SaveGame.data.unlockedLevels.Add(nextLevel);
		}
		
		SaveGameManager.Save();
		
		StateManager.Instance.SetNextLevel(nextLevel);
		Global.Instance.FadeToLevel("Stats", 3.0f);
		
		foreach (GameObject ball in balls) {
			ball.GetComponent<Rigidbody2D>().isKinematic = false;
		}
    }
	
	void Update() {
		// Face player
		if (triggered) {
			float turnVelocity = 0.0f;
			// With no player to the left, 180 becomes a zero target angle after the -180 below,
			// leaving the default facing.
			float targetAngle = 180;
            Player closestPlayer = Global.Instance.GetClosestPlayer(transform.position);
            if (closestPlayer != null) {
                if (closestPlayer.transform.position.x < transform.position.x) {
                    Vector3 properDir = closestPlayer.transform.position - transform.position;
                    targetAngle = Mathf.Atan2(properDir.y, properDir.x) * Mathf.Rad2Deg;
                }
            }
			float angle = Mathf.SmoothDampAngle(transform.rotation.eulerAngles.z, targetAngle - 180, ref turnVelocity, 0.25f);
			transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

			// This overwrites the inherited value every frame: 1.0 at full health, 0.75 at half.
			speedMultiplier = 0.5f + ((health / startingHealth) * 0.5f);

			// 1 / ratio, clamped: full health gives 1 shot, half gives 2, and 30% gives 3.
			int shotCount = Mathf.Clamp((int)(1.0f / (health / startingHealth)), 1, 3);
			cannon.shotCount = shotCount;
			if (health < startingHealth / 2) {
				foreach (Cannon c in secondaryCannons) {
					c.shotCount = shotCount;
				}
			}

			if (hudRenderer) {
				hudRenderer.bossHealth = health / startingHealth;
			}

			// Bob in air
			Vector2 pos = transform.position;
			cannon.frequencyMultiplier = speedMultiplier;
			if (health < startingHealth / 2) {
				foreach (Cannon c in secondaryCannons) {
					c.frequencyMultiplier = speedMultiplier;
				}
			}
			pos.y = startingPos.y + Mathf.Sin(time) * yCoeff;
			transform.position = pos;
			// The bob speeds up as health drops: a factor of 1 at full health, up to 2 at zero.
			time += Time.deltaTime * (2 - speedMultiplier);

			PositionBalls();
		}
	}
	
	void PositionBalls() {
		Vector2 start = transform.position;
		Vector2 end = body.transform.position;
		for (int i = 0; i < balls.Length; i++) {
			// Fraction i/Length puts the first ball on this object and spaces the rest short of
			// body.
			Vector2 pos = Vector2.Lerp(start, end, (float)i / balls.Length);
			balls[i].transform.position = pos;
		}
	}
	
	public void Hit(GameObject other) {
		if (triggered) {
			base.Hit(other);
			// Every hit below half health enables the secondary cannons and calls StartShooting on
			// them.
			if (health < startingHealth * 0.5f) {
				foreach (Cannon c in secondaryCannons) {
					c.enabled = true;
					c.StartShooting();
				}
			}
		}
	}
}
