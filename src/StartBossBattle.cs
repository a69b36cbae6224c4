/*
 * Starts a boss fight the first time a Player-tagged collider enters. It swaps camera bounds,
 * sends Reveal to the boss, can point the camera at target and shows the boss health bar.
 * Afterwards Update zooms the main camera over zoomTime seconds. The subclasses also stop every
 * ConstantVelocity on entry.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class StartBossBattle : MonoBehaviour
{
	public GameObject boss;
	public HUDRenderer hudRenderer;
	public GameObject activateGameObject;
	public Transform target;
	public bool lockCamera = true;
	public float zoomTime = 2f;
	public float cameraEndScale = 1f;
	public GameObject preScaleBounds;
	public GameObject postScaleBounds;

	private GameObject mainCamera;
	protected bool started = false;
	private float cameraStartSize;
	private float elapsed;

	void Awake()
	{
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		// With no target set, a locked camera follows this trigger itself.
		if(target == null)
		{
			target = gameObject.transform;
		}
	}

	void Update()
	{
		if(started)
		{
			elapsed += Time.deltaTime;
			// Lerp clamps t at 1, so the size stops changing after zoomTime; size 5 with scale 1.5
			// and time 2 reaches 7.5 after 2 seconds.
			mainCamera.GetComponent<Camera>().orthographicSize = Mathf.Lerp(cameraStartSize, cameraStartSize * cameraEndScale, elapsed * (1/zoomTime));
		}
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if(!started && other.CompareTag("Player"))
		{
			Debug.Log("Start boss battle");
			if(activateGameObject != null)
			{
				activateGameObject.SetActive(true);
			}

			started = true;
			cameraStartSize = mainCamera.GetComponent<Camera>().orthographicSize;
			if(preScaleBounds) preScaleBounds.SetActive (false);
			if(postScaleBounds) postScaleBounds.SetActive (true);
			// SendMessage reaches any component on the boss with a Reveal method, including the
			// private ones on the turret bosses.
			boss.SendMessage("Reveal");

			if(lockCamera && mainCamera.GetComponent<ICameraFollow>() != null)
			{
				ICameraFollow follow = mainCamera.GetComponent<ICameraFollow>();
				follow.Target = target;
			}
			if(hudRenderer)
			{
				hudRenderer.displayBossHealth = true;
			}
		}
	}
}

public class StartBossBattle_AlienShip : StartBossBattle
{
	/// <summary>
	/// Repeating the guard before calling the base means velocities are stopped only on the entry
	/// that starts the fight.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(!started && other.CompareTag("Player"))
		{
			base.OnTriggerEnter2D(other);
			foreach(ConstantVelocity cv in FindObjectsOfType<ConstantVelocity>())
			{
				cv.Stop();
			}
		}
	}
}

public class StartBossBattle_Ascension : StartBossBattle
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(!started && other.CompareTag("Player"))
		{
			base.OnTriggerEnter2D(other);
			foreach(ConstantVelocity cv in FindObjectsOfType<ConstantVelocity>())
			{
				cv.Stop();
			}
		}
	}
}

public class StartBossBattle_Space : StartBossBattle
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(!started && other.CompareTag("Player"))
		{
			base.OnTriggerEnter2D(other);
			foreach(ConstantVelocity cv in FindObjectsOfType<ConstantVelocity>())
			{
				cv.Stop();
			}
		}
	}
}
