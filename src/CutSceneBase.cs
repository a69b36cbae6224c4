using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Subtitles for a cut scene: each line of texts is typed into subtitleText, letter by letter,
/// starting at its entry of textTimes (seconds since the scene loaded). Subclasses call Update
/// from their own.
/// </summary>
public class CutSceneBase : MonoBehaviour {
	public Text subtitleText;
	public string[] texts;
	public float[] textTimes;
	public float charactersPerSecond = 30f;

	private int nextText;
	private IEnumerator typing;

	protected virtual void Update() {
		if (texts == null || textTimes == null || nextText >= texts.Length || nextText >= textTimes.Length) {
			return;
		}
		if (Time.timeSinceLevelLoad >= textTimes[nextText]) {
			if (typing != null) {
				StopCoroutine(typing);
			}
			typing = TypeText(texts[nextText]);
			StartCoroutine(typing);
			nextText++;
		}
	}

	IEnumerator TypeText(string line) {
		string shown = string.Empty;
		foreach (char c in line) {
			shown += c;
			if (subtitleText) {
				subtitleText.text = shown;
			}
			yield return new WaitForSeconds(1f / charactersPerSecond);
		}
	}

	/// <summary>
	/// Empties the subtitle and ends the subtitles, so no later line starts (used when the scene is
	/// skipped).
	/// </summary>
	public void ClearText() {
		if (typing != null) {
			StopCoroutine(typing);
		}
		if (subtitleText) {
			subtitleText.text = string.Empty;
		}
		if (texts != null) {
			nextText = texts.Length;
		}
	}
}
