/*
 * Spawns an even ring of pooled projectiles in a random orientation from its own position and then
 * destroys itself. The ring is made once, in Start. Difficulty can scale the projectile count and
 * the speed. SpawnProjectile positions and resets each projectile, then either gives it an
 * acceleration or pushes it with a single force.
 */
using UnityEngine;


public class ProjectileExplosion : MonoBehaviour
{
    public GameObject projectilePrefab;
    public GameObject spawnPrefab;
    public AudioClip audioClip;
    public bool accelerate;
    public int count = 6;
    public float speedMultiplier = 1;
    public float sizeMultiplier = 1;
    public float countDifficultyScale;
    public bool ignoreDifficulty = true;

    void SpawnProjectile(Vector2 projDir, bool playAudio)
    {
        GameObject p = ObjectPool.instance.GetObjectForType(projectilePrefab.name, false);
        Projectile projectile = p.GetComponent<Projectile>();
        Rigidbody2D rigidbody2D = p.GetComponent<Rigidbody2D>();
        projectile.sourceGameObject = gameObject;
        p.transform.position = transform.position;
        projectile.Reset(playAudio);
        float speed = Global.Instance.ProjectileSpeed;
        if (ignoreDifficulty)
        {
            speed = Global.Instance.DefaultProjectileSpeed;
        }
        // Accelerating projectiles get a direction and a per-second acceleration, and
        // speedMultiplier is not applied to them. The others get one AddForce scaled by
        // speedMultiplier.
        if (accelerate)
        {
            projectile.direction = projDir;
            projectile.accelerationPerSecond = speed;
        }
        else
        {
            rigidbody2D.AddForce(projDir * speed * speedMultiplier);
        }
        p.transform.localScale = new Vector3(sizeMultiplier, sizeMultiplier, sizeMultiplier);
    }

    void Start()
    {
        // The count is truncated after scaling. With count 6 and a scale of 0.5, Easy gives 3, and
        // Hard or HardcoreBadass gives 9. Any other difficulty keeps 6.
        if (countDifficultyScale != 0)
        {
            switch (StateManager.Instance.DifficultyLevel)
            {
                case StateManager.Difficulty.Easy:
                    count = (int)(count * (1.0f - countDifficultyScale));
                    break;
                case StateManager.Difficulty.HardcoreBadass:
                case StateManager.Difficulty.Hard:
                    count = (int)(count * (1.0f + countDifficultyScale));
                    break;
            }
        }

        // The random unit direction sets where the ring starts, so each burst is rotated
        // differently.
        Vector3 dir = Random.insideUnitCircle;
        dir.Normalize();
        if (audioClip != null)
        {
            AudioHelper.PlayClipAt(audioClip, transform.position);
        }
        if (spawnPrefab != null)
        {
            Instantiate(spawnPrefab, transform.position, Quaternion.identity);
        }
        SpawnProjectile(dir, false);
        if (count > 1)
        {
            // The loop spawns the other count-1 projectiles, 360/count degrees apart, so the ring
            // of count projectiles is even.
            float angleIncrement = 360f / count;
            for (int i = 0; i < count - 1; i++)
            {
                Vector2 projDir = (Quaternion.AngleAxis(angleIncrement * (i + 1), Vector3.back) * dir);
                SpawnProjectile(projDir, false);
            }
        }
        // The object exists only to emit this burst, so it is removed in the same Start.
        Destroy(gameObject);
    }
}
