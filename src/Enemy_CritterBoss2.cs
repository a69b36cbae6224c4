/*
 * Boss that does nothing until Reveal starts its base cannons, plays "Freakout" and launches
 * SwarmPlayer. SwarmPlayer loops forever: it turns toward the player over about a second, lunges
 * with an impulse, then waits 10 seconds. The first hit that drops health below half plays
 * "Freakout" again and starts the extra cannons and the critter cannon. DeathEvent grants
 * achievements only when the first player hasn't cheated, and it always records the level and
 * fades to Stats.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]

public class Enemy_CritterBoss2 : Enemy_Base 
{
    public HUDRenderer hudRenderer;
    public float targetingSpeed = 0.25f;
    public float startingHealth = 50f;
    
	public Cannon[] baseCannons;
    public Cannon[] extraCannons;
    public Cannon critterCannon;

    private bool triggered;
    private bool secondPhaseTriggered;
	
	void Start () 
	{
		health = startingHealth;
		base.Start();
        startingHealth = health;
	}

    void Update() 
	{
		if (hudRenderer) 
		{
			hudRenderer.bossHealth = health / startingHealth;
		}
    }

    IEnumerator SwarmPlayer() 
    {
        while (true) {
            if (player != null) {
                Vector3 playerPos = player.transform.position;
                Vector3 dir = playerPos - this.transform.position;
                float targetAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

                // 100 steps of 0.01 s, each lerping from the current angle by i/100, ease the
                // turn. The -90 points the object's local up at the player.
                for (int i = 0; i < 100; i++) {
                    this.transform.rotation = Quaternion.AngleAxis(Mathf.LerpAngle(this.transform.rotation.eulerAngles.z, targetAngle - 90, (float)i / 100), Vector3.forward);
                    yield return new WaitForSeconds(0.01f);
                }
                
                // Aim is retaken after turning and jittered by ±0.1 before normalizing. With
                // speedMultiplier 1 the impulse is 70 to 90, and speed is then capped at 100.
                Vector2 v = playerPos - this.transform.position;
                v.x += Random.Range(-0.1f, 0.1f);
                v.y += Random.Range(-0.1f, 0.1f);
                v.Normalize();
                v *= (speedMultiplier * 80) + Random.Range(-10f, 10f);
                GetComponent<Rigidbody2D>().AddForce(v, ForceMode2D.Impulse);
                 GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, 100);
            }
            yield return new WaitForSeconds(10);
        }
    }
	
	public void DoGrowl() 
	{
		GetComponent<AudioSource>().Play();
	}
	
	public void Reveal() 
	{
		if (!triggered) 
		{
            foreach (Cannon c in baseCannons) 
			{
                c.StartShooting();
            }
            GetComponent<Animator>().Play("Freakout");
            StartCoroutine("SwarmPlayer");
            triggered = true;
        }
    }

    void Hit(GameObject other) 
	{
        if (triggered) {
            base.Hit(other);
            // secondPhaseTriggered makes the second phase start only once.
            if (health < startingHealth * 0.5f && !secondPhaseTriggered) 
			{
                GetComponent<Animator>().Play("Freakout");
                foreach (Cannon c in extraCannons) 
				{
                    c.StartShooting();
                }
                critterCannon.StartShooting();
                secondPhaseTriggered = true;
            }
        }
    }

    protected override void DeathEvent() 
	{
        // The finally block still records the last level and fades to Stats if an achievement or
        // stats lookup throws.
        try {
			Global.Instance.FadeOutMusic();
            if (!StateManager.Instance.GetPlayerAttributes()[0].sessionStats.cheated) 
			{
                if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Adventure) 
				{
                    AchievementManager.SetAchievement("Adventurer");
                }
                else if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Competition) 
				{
                    AchievementManager.SetAchievement("Competition_" + StateManager.Instance.DifficultyLevel.ToString());
                }
                if (!StateManager.Instance.IsSinglePlayer) 
				{
                    AchievementManager.SetAchievement("TwosCompany");
                }
            }
            if (hudRenderer) 
			{
                hudRenderer.bossHealth = 0;
            }
        } finally {
            StateManager.Instance.SetLastLevel(Application.loadedLevelName);
            Global.Instance.FadeToLevel("Stats", 5.0f);
        }
    }
}
