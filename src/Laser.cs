using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Laser : MonoBehaviour {
    private LineRenderer lineRenderer;
    
    public float maxCastLength = 100f;
    public Vector2 direction;
    public LayerMask damageMask;
    public LayerMask groundMask;

	public bool pulse = true;
	public int frequency = 2;
	public int initialDelay = 0;
	private bool started = false;
	private float lastCastLength;
	public GameObject impactPrefab;
	
	private bool paused = false;
    private float lastGroundHit = 0.0f;
	private MusicSync musicSync;

	/// <summary>
	/// Does nothing until a beat past initialDelay. After that, with frequency 2 the cycle is 4
	/// beats: on at beatNumber % 4 == initialDelay, off at initialDelay + 1. An initialDelay of 4
	/// or more never matches, so the beam never fires.
	/// </summary>
	public void BeatSyncCallback (int beatNumber) {
		if (paused) {
			return;
		}
		if (!started) {
			if (beatNumber > initialDelay) {
				started = true;
			}
			return;
		}
		if (beatNumber % (frequency * 2) == initialDelay + 0) {
			CastOn();
		}
		if (beatNumber % (frequency * 2) == initialDelay + (frequency * 2) / 4) {
			CastOff();
		}
	}
    
    /// <summary>
    /// Hides the beam at once. On Resume a pulsing beam stays off until the next on-beat, and a
    /// non-pulsing one comes back on.
    /// </summary>
    public void Pause () {
		if (lineRenderer != null) {
			lineRenderer.enabled = false;
		}
		paused = true;
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Stop();
		}
	}

    public void Resume () {
		paused = false;
		if (!pulse) {
			CastOn();
		}
	}

    /// <summary>
    /// Only pulsing lasers subscribe to the beat, until they are destroyed, and they start hidden;
    /// non-pulsing lasers stay on from the start.
    /// </summary>
    private void Start() {
    	if (pulse) {
			musicSync = Global.Instance.musicSync;
			musicSync.BeatSyncEvent += BeatSyncCallback;
    	}
    	lineRenderer = GetComponent<LineRenderer>();
		if (pulse) {
	        lineRenderer.enabled = false;
		}
		else {
			lineRenderer.enabled = true;
			if (GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().Play();
			}
		}
    }
    
    /// <summary>
    /// Computes the rotated direciton vector based on the 
    /// parent's rotation and the initial direction vector.
    /// </summary>
    /// <returns>The rotated direciton.</returns>
    private Vector2 GetRotatedDirecton() {
    	// If a parent exists, use it to determine a new direction.
		Vector2 rotatedDirection = direction;
    	// Copies the parent's x scale so that a flipped parent flips the beam too.
    	if(transform.parent != null) {
			rotatedDirection = (Vector2)(Quaternion.Euler(0, 0, transform.parent.rotation.eulerAngles.z) * direction);
	    	Vector3 newScale = transform.localScale;
	    	newScale.x = transform.parent.localScale.x;
	    	transform.localScale = newScale;
		}
		return rotatedDirection;
    }
    
    // Essentially a linecast against the ground from transform.position
    // along the rotated direction, up to maxCastLength.
	private void UpdateLineRenderer() {
        RaycastHit2D hitGround = Physics2D.Linecast(transform.position, (Vector2)transform.position + GetRotatedDirecton().normalized * maxCastLength, groundMask);
		if(hitGround.transform != null)
		{
			lineRenderer.SetPosition(0, transform.position);
			lineRenderer.SetPosition(1, hitGround.point);
			// The hit fraction scales the cast length, e.g. a hit at fraction 0.4 with length 100
			// gives 40. Update uses this to limit damage to the visible beam.
			lastCastLength = maxCastLength * hitGround.fraction;
	        // Spawns at most one impact effect every 0.25 seconds.
	        if (impactPrefab != null && Time.timeSinceLevelLoad > (lastGroundHit + 0.25f)) {
	        	Instantiate(impactPrefab, hitGround.point, Quaternion.identity);
	        	lastGroundHit = Time.timeSinceLevelLoad;
	        }
		}
		else
		{	
			lineRenderer.SetPosition(0, transform.position);
			lineRenderer.SetPosition(1, (Vector2)transform.position + GetRotatedDirecton().normalized * maxCastLength);
			lastCastLength = maxCastLength;
		}
	}
    
    // Check Hits
    private void Update() {
        if (!lineRenderer.enabled) {
            return;
        }
        // trigger update so animations (like rot) will work
        UpdateLineRenderer();
        // Limited to the length found by the last ground cast, so players behind a wall are not
        // hit.
        RaycastHit2D[] hits = Physics2D.RaycastAll (transform.position, GetRotatedDirecton().normalized, lastCastLength, damageMask);
        foreach (var hit in hits) {
            // we do not use hit.collider here because we need to hit any Collider that 
            // belongs to the Player or a RemotePlayer, body or otherwise
            if(hit.transform.CompareTag("Player")) {
                hit.transform.SendMessage("Hit", gameObject);
            }
        }
    }
    
    private void OnDestroy() {
		if (musicSync != null) {
			musicSync.BeatSyncEvent -= BeatSyncCallback;
		}
    }
    
    private void CastOn () {
		UpdateLineRenderer();
		lineRenderer.enabled = true;
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}
    }
    
    private void CastOff () {
		lineRenderer.enabled = false;
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Stop();
		}
    }
}
