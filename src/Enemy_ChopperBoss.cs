/*
 * Boss that stays idle until Reveal turns on its ConstantVelocity, then crosses the screen again
 * and again. Each time it leaves view, OnBecameInvisible stops its guns, counts a cycle and starts
 * TurnAround. TurnAround flips direction and facing, picks a new height and chooses weapons by
 * cycle and health. Every frame, Update ties fire rate, the HUD bar and the damaged sprites to the
 * ratio health / startingHealth, and bobs the boss vertically. Hits count only after Reveal.
 * DeathEvent unlocks the "Default" level, saves, and fades to the Stats scene.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ConstantVelocity))]
public class Enemy_ChopperBoss : Enemy_Base {
    public HUDRenderer hudRenderer;

    public Sprite mainSprite;
    public Material mainMaterial;
    private SpriteRenderer mainSpriteRenderer;
    public Sprite firstDamagedState;
    public Sprite secondDamagedState;

    bool triggered = false;
    public Cannon cannon;
    public Cannon grenadeCannon;
    public Cannon trooperCannon;
    public Laser laser;

    public float startingHealth = 25;
    float shootSpeedMultiplier = 1;

    private Vector3 startingPos;
    private int cycle = 0;
    private float time = 0;

    private float yCoeff = 1;

    void Awake() {
        base.Awake();
        startingPos = this.transform.position;
    }
    public void Start() {
        health = startingHealth;
        base.Start();
        // Later ratios divide by this value, so it must be whatever health base.Start left.
        startingHealth = health;
        laser.Pause();
        mainSpriteRenderer = GetComponent<SpriteRenderer>();
    }
    public void Reveal() {
        ConstantVelocity cv = GetComponent<ConstantVelocity>();
        // speedMultiplier comes from Enemy_Base and scales the crossing speed once, at reveal.
        cv.velocity *= speedMultiplier;
        cv.triggered = true;
        triggered = true;
    }
    void Update() {
        // Goes from 1.0 at full health through 0.75 at half health to 0.5 at zero.
        shootSpeedMultiplier = ((0.5f) + ((health / startingHealth) * 0.5f));
        if (hudRenderer) {
            hudRenderer.bossHealth = health / startingHealth;
        }

        cannon.frequencyMultiplier = shootSpeedMultiplier;
        grenadeCannon.frequencyMultiplier = shootSpeedMultiplier;

        Vector2 pos = transform.position;
        // Adding cos(time)·yCoeff·deltaTime each frame makes the height trace yCoeff·sin(time)
        // around where bobbing began.
        pos.y += Mathf.Cos(time) * yCoeff * Time.deltaTime;
        transform.position = pos;
        time += Time.deltaTime;

        // With startingHealth 25, health from 12.5 down to just above 6.25 shows the first damaged
        // sprite, and 6.25 or less shows the second.
        if (health <= startingHealth / 2 && health > startingHealth / 4) {
            mainSpriteRenderer.sprite = firstDamagedState;
        }
        if (health <= startingHealth / 4) {
            mainSpriteRenderer.sprite = secondDamagedState;
        }
    }

    IEnumerator TurnAround() {

        yield return new WaitForSeconds(0.5f);

        // cycle is incremented before this coroutine starts, so the first exit after Reveal
        // arrives here as cycle 1. That pass switches on the collider, the damage trigger, the
        // normal sprite and material, and the effect children.
        if (cycle >= 1) {
            if (cycle == 1) {
                GetComponent<PolygonCollider2D>().enabled = true;
                this.transform.Find("PlayerDamageTrigger").gameObject.SetActive(true);
                GetComponent<Renderer>().GetComponent<SpriteRenderer>().sprite = mainSprite;
                GetComponent<Renderer>().GetComponent<SpriteRenderer>().material = mainMaterial;
                this.transform.Find("Glow").gameObject.SetActive(true);
                this.transform.Find("Light").gameObject.SetActive(true);
                this.transform.Find("SelfIllum").gameObject.SetActive(true);
            }
            if (health > startingHealth / 2) {
                cannon.StartShooting();
            }
            // Alternate firing between lasers and cannons when on second state
            else {
                // Below half health, odd cycles fire both cannons with the laser paused, and even
                // cycles use the laser alone.
                if (cycle % 2 == 1) {
                    laser.Pause();
                    cannon.StartShooting();
                    grenadeCannon.StartShooting();
                }
                else {
                    laser.Resume();
                    grenadeCannon.StopShooting();
                    cannon.StopShooting();
                }
            }
        }
        // Flip velocity
        ConstantVelocity cv = GetComponent<ConstantVelocity>();
        Vector3 velocity = cv.velocity;
        velocity.x *= -1;
        cv.velocity = velocity;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
        Vector3 pos = transform.position;
        // The new height is random, between startingPos.y and 8 units below it.
        pos.y = Random.Range(startingPos.y, startingPos.y - 8);
        transform.position = pos;
        transform.localScale = scale;
    }

    protected override void DeathEvent() {
        string nextLevel = "Default";
        laser.Pause();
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
    }

    void OnBecameInvisible() {
        // Leaving view before Reveal does nothing. The activeInHierarchy check avoids starting a
        // coroutine on an inactive object.
        if (triggered && gameObject.activeSelf) {
            cannon.StopShooting();
            grenadeCannon.StopShooting();
            cycle++;
            if (gameObject.activeInHierarchy) {
                StartCoroutine(TurnAround());
            }
        }
    }

    /// <summary>
    /// Damage is ignored until Reveal sets triggered.
    /// </summary>
    public void Hit(GameObject other) {
        if (triggered) {
            base.Hit(other);
        }
    }
}
