using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The animated tally of the stats screens. Beside the par time and par score, it counts up each
/// active player's time, then score, then accuracy, with the drum roll playing during each count;
/// a time or score that meets par turns parColor. The level screen shows each player's level
/// stats, the final screen (FinalStatsDisplay) the session stats and total score.
/// Subclasses set parTime, parScore and attr before calling Start; incrementModifier speeds the
/// count up.
/// </summary>
public class StatsDisplayBase : MonoBehaviour {
	public enum StatsState {Time, Score, Accuracy, Done}

	public AudioSource drumRoll;
	public Text parTimeText;
	public Text parScoreText;
	// One entry per player slot.
	public Text[] timeTexts;
	public Text[] scoreTexts;
	public Text[] accuracyTexts;
	public Color parColor = Color.green;
	// Seconds each count takes at an incrementModifier of 1.
	public float tallyTime = 2f;

	protected int parTime;
	protected int parScore;
	protected PlayerAttributes[] attr;
	protected StatsState currentState = StatsState.Time;
	protected float incrementModifier = 1f;

	private bool IsFinal {
		get { return this is FinalStatsDisplay; }
	}

	protected virtual void Start() {
		SetText(parTimeText, FormatTime(parTime));
		SetText(parScoreText, parScore.ToString("000000"));
		for (int i = 0; attr != null && i < attr.Length; i++) {
			SetText(timeTexts, i, string.Empty);
			SetText(scoreTexts, i, string.Empty);
			SetText(accuracyTexts, i, string.Empty);
		}
		StartCoroutine(Tally());
	}

	IEnumerator Tally() {
		for (currentState = StatsState.Time; currentState != StatsState.Done; currentState++) {
			if (drumRoll) {
				drumRoll.Play();
			}
			float progress = 0f;
			while (progress < 1f) {
				progress = Mathf.Clamp(progress + Time.deltaTime * incrementModifier / tallyTime, 0f, 1f);
				Show(currentState, progress);
				yield return null;
			}
			if (drumRoll) {
				drumRoll.Stop();
			}
			yield return new WaitForSeconds(0.5f / incrementModifier);
		}
	}

	/// <summary>
	/// Writes the given stat of every active player at progress (0 to 1) of its final value.
	/// </summary>
	void Show(StatsState state, float progress) {
		for (int i = 0; attr != null && i < attr.Length; i++) {
			if (!attr[i].active) {
				continue;
			}
			PlayerStats stats = IsFinal ? attr[i].sessionStats : attr[i].levelStats;
			switch (state) {
			case StatsState.Time:
				SetText(timeTexts, i, FormatTime(stats.time * progress));
				if (progress >= 1f && stats.time <= parTime) {
					SetColor(timeTexts, i);
				}
				break;
			case StatsState.Score:
				int score = IsFinal ? attr[i].score : stats.pointsEarned;
				SetText(scoreTexts, i, ((int)(score * progress)).ToString("000000"));
				if (progress >= 1f && score >= parScore) {
					SetColor(scoreTexts, i);
				}
				break;
			case StatsState.Accuracy:
				if (stats.shotsFired > 0) {
					SetText(accuracyTexts, i, (int)(stats.enemiesHit * 100 / stats.shotsFired * progress) + "%");
				} else {
					SetText(accuracyTexts, i, "N/A");
				}
				break;
			}
		}
	}

	// Minutes and seconds, e.g. 90 s reads 01m30s.
	static string FormatTime(float seconds) {
		int whole = (int)seconds;
		return string.Format("{0:00}m{1:00}s", whole / 60, whole % 60);
	}

	static void SetText(Text text, string value) {
		if (text) {
			text.text = value;
		}
	}

	static void SetText(Text[] texts, int i, string value) {
		if (texts != null && i < texts.Length) {
			SetText(texts[i], value);
		}
	}

	void SetColor(Text[] texts, int i) {
		if (texts != null && i < texts.Length && texts[i]) {
			texts[i].color = parColor;
		}
	}
}
