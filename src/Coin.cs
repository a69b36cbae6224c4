/*
 * A collectible coin: while the player touches its trigger it credits value to a player who is not
 * dying, shows a floating score in that player's color, plays a sound and removes itself through
 * Destroy, which pools or destroys it. Each enable also starts a timer that blinks the coin and
 * then destroys it.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour
{
    public AudioClip clip;
    public AudioClip dropClip;
    public GameObject pointsDisplayPrefab;

    public int value = 5;

    private bool triggered;
    private float initialMag;

    public bool poolOnDestroy;

	// Started on every enable, so a coin taken again from the pool expires again.
	void OnEnable()
	{
		StartCoroutine(TimedDestroy());
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        // The first collision's speed becomes the reference, so a first hit at 6 and a later one
        // at 3 pass 0.5. Any impact above 2 has a nonzero reference.
        if (initialMag == 0)
            initialMag = other.relativeVelocity.magnitude;

        if (other.relativeVelocity.magnitude > 2)
        {
            AudioHelper.PlayClipAt(dropClip, transform.position, AudioManager.PITCH_RANDOM, other.relativeVelocity.magnitude / initialMag);
        }
    }

	IEnumerator TimedDestroy()
	{
		yield return new WaitForSeconds (8f);
		
		SpriteRenderer spriteRenderer = GetComponent< SpriteRenderer >();
		// After 8 seconds the sprite toggles 40 times, 0.05 seconds apart, about 2 seconds of
		// blinking that end on a transparent frame.
		for (int i = 0; i < 10 * 4; i++) {
			if (i % 2 == 0) {
				spriteRenderer.color = new Color (1f, 1f, 1f, 1f);
			} else 
			spriteRenderer.color = new Color (1f, 1f, 1f, 0f);
			
			yield return new WaitForSeconds (.05f);
		}

        Destroy(gameObject);
	}

    private void OnTriggerStay2D(Collider2D other)
    {
        if (triggered)
			return;
		
		if (other.CompareTag("Player") && other.transform.GetComponent<Player>() != null) 
		{
            Player otherPlayer = other.GetComponent<Player>();
            if (otherPlayer.Dying)
                return;

            // Set before crediting so further stay callbacks cannot pay out again.
            triggered = true;
			Color effectColor = Color.white;
			other.transform.GetComponent<Player>().AddCoins(value);
            effectColor = other.GetComponent<Player>().Attributes.color;
			GameObject points = (GameObject)Instantiate(pointsDisplayPrefab, transform.position, Quaternion.identity);
			TextMesh textMesh = points.GetComponent<TextMesh>();
			textMesh.font.material.mainTexture.filterMode = FilterMode.Point;
			textMesh.color = effectColor;
			textMesh.text = value.ToString();
			// Integer halving on the new instance: 41 becomes 20.
			textMesh.fontSize /= 2;
            AudioHelper.PlayClipAt(clip, transform.position, AudioManager.PITCH_RANDOM);
			Destroy();
		}
    }

    /// <summary>
    /// Pooled coins clear triggered and their blink so they can be collected again, and seen,
    /// after reuse.
    /// </summary>
    public void Destroy()
    {
        if (poolOnDestroy)
        {
            triggered = false;
            GetComponent<SpriteRenderer>().color = Color.white;
            ObjectPool.instance.PoolObject(this.gameObject);
        }
        else
            Destroy(this.gameObject);
    }
}
