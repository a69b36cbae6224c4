// Stand-in for the iTween tweening library: linear tweens run each frame in scaled time (move, scale, rotate, fade, value, camera fade) that send their callbacks by message name. The real package is not available here.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Each tween is an iTween component added to its target. Launch stores the arguments, and Begin
/// reads start values once any delay has passed and ends older tweens of the same kind. Update
/// advances scaled elapsed time, and Apply sets the in-between value. Complete removes the
/// component and sends oncomplete by message. CameraFadeAdd keeps one fade object, forgotten on
/// reset.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only linear easing exists. Any easetype argument is ignored, so every tween runs at a
	/// constant rate, unlike iTween, whose default easing is easeOutExpo.
	/// </summary>
	public enum EaseType { linear }

	enum Kind { Move, Scale, Rotate, Fade, Value, CameraFade }

	static GameObject cameraFade;

	Kind kind;
	bool from, begun, done;
	Hashtable args;
	float delayLeft, duration, elapsed;
	Vector3 startVector, endVector;
	Vector3[] path;
	float[] pathLengths;
	Quaternion startRotation;
	float startValue, endValue;
	Renderer[] renderers;
	float[] startAlphas;

	[ModuleInitializer]
	internal static void Hook() { Engine.Resetting += () => cameraFade = null; }

	// Unity's iTween warms itself up here; nothing needs warming in this stand-in.
	public static void Init(GameObject target) { }

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, true); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, new Hashtable { { "scale", scale }, { "time", time } }, false); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, new Hashtable { { "scale", scale }, { "time", time } }, true); }
	public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, Kind.Fade, new Hashtable { { "alpha", alpha }, { "time", time } }, false); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args, false); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.End();
	}

	// The full-screen fade object of this scene (made once, fully clear), whose alpha CameraFadeTo tweens.
	public static GameObject CameraFadeAdd()
	{
		if (cameraFade) return cameraFade;
		cameraFade = new GameObject("iTween Camera Fade");
		cameraFade.AddComponent<iTweenCameraFade>();
		return cameraFade;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		if (!cameraFade)
		{
			Debug.LogError("iTween Error: You must first add a camera fade object with CameraFadeAdd() before attempting to use camera fading.");
			return;
		}
		Launch(cameraFade, Kind.CameraFade, args, false);
	}

	public static void CameraFadeSwap(Texture2D texture)
	{
		if (cameraFade) cameraFade.GetComponent<iTweenCameraFade>().texture = texture;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args, bool from)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.from = from;
		tween.delayLeft = Number("delay", 0f, args);
		if (tween.delayLeft <= 0f) tween.Begin();
	}

	static float Number(string key, float fallback, Hashtable args)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	// Takes the starting values when the delay is over; an older tween of the same kind on this object gives way.
	void Begin()
	{
		begun = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.kind == kind && !other.done) other.End();
		float length = 0f;
		switch (kind)
		{
			case Kind.Move:
				Vector3 here = transform.position;
				// Path points are joined by straight segments, with the current position prepended
				// unless it is already the first point. Real iTween instead follows a curve
				// through the points.
				if (args.Contains("path"))
				{
					Vector3[] points = (Vector3[])args["path"];
					bool atStart = points.Length > 0 && points[0] == here;
					path = new Vector3[points.Length + (atStart ? 0 : 1)];
					path[0] = here;
					Array.Copy(points, 0, path, atStart ? 0 : 1, points.Length);
				}
				else
				{
					Vector3 target = (Vector3)args["position"];
					if (from) { transform.position = target; path = new[] { target, here }; }
					else path = new[] { here, target };
				}
				pathLengths = new float[path.Length];
				for (int i = 1; i < path.Length; i++) { length += (path[i] - path[i - 1]).magnitude; pathLengths[i] = length; }
				break;
			case Kind.Scale:
				startVector = transform.localScale;
				endVector = (Vector3)args["scale"];
				if (from) { Vector3 swap = startVector; startVector = endVector; endVector = swap; transform.localScale = startVector; }
				break;
			case Kind.Rotate:
				startRotation = transform.localRotation;
				endVector = (Vector3)args["amount"];
				break;
			case Kind.Fade:
				bool children = !args.Contains("includechildren") || (bool)args["includechildren"];
				renderers = children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>();
				startAlphas = new float[renderers.Length];
				for (int i = 0; i < renderers.Length; i++) startAlphas[i] = renderers[i].material.color.a;
				endValue = Number("alpha", 0f, args);
				break;
			case Kind.Value:
				startValue = Number("from", 0f, args);
				endValue = Number("to", 0f, args);
				break;
			case Kind.CameraFade:
				startValue = GetComponent<iTweenCameraFade>().alpha;
				endValue = Number("amount", 0f, args);
				break;
		}
		duration = kind == Kind.Move && args.Contains("speed") ? length / Number("speed", 1f, args) : Number("time", 1f, args);
	}

	void Update()
	{
		if (done) return;
		float dt = Time.deltaTime;
		if (!begun)
		{
			delayLeft -= dt;
			if (delayLeft > 0f) return;
			dt = -delayLeft;
			Begin();
		}
		elapsed += dt;
		float t = elapsed < duration - 1e-4f ? elapsed / duration : 1f;
		Apply(t);
		if (t >= 1f) Complete();
	}

	void Apply(float t)
	{
		switch (kind)
		{
			case Kind.Move:
				if (path.Length == 1) { transform.position = path[0]; break; }
				float along = t * pathLengths[pathLengths.Length - 1];
				int i = 1;
				while (i < path.Length - 1 && pathLengths[i] < along) i++;
				float span = pathLengths[i] - pathLengths[i - 1];
				transform.position = Lerp(path[i - 1], path[i], span > 0f ? (along - pathLengths[i - 1]) / span : 1f);
				break;
			case Kind.Scale:
				transform.localScale = Lerp(startVector, endVector, t);
				break;
			case Kind.Rotate:
				transform.localRotation = startRotation * Quaternion.Euler(endVector * t);
				break;
			case Kind.Fade:
				for (int r = 0; r < renderers.Length; r++)
				{
					if (!renderers[r]) continue;
					Color c = renderers[r].material.color;
					c.a = startAlphas[r] + (endValue - startAlphas[r]) * t;
					renderers[r].material.color = c;
				}
				break;
			case Kind.Value:
				object updateTarget = args["onupdatetarget"] ?? gameObject;
				if (args.Contains("onupdate") && updateTarget is GameObject receiver && receiver)
					receiver.SendMessage((string)args["onupdate"], startValue + (endValue - startValue) * t, SendMessageOptions.DontRequireReceiver);
				break;
			case Kind.CameraFade:
				GetComponent<iTweenCameraFade>().alpha = startValue + (endValue - startValue) * t;
				break;
		}
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

	void Complete()
	{
		End();
		if (!args.Contains("oncomplete")) return;
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		if (target) target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	void End()
	{
		done = true;
		Destroy(this);
	}
}

// The fade object's state: its texture (none = black) and how opaque it is.
internal sealed class iTweenCameraFade : MonoBehaviour
{
	public Texture2D texture;
	public float alpha;
}
