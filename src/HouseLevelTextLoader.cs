/*
 * Fades a level label out soon after the scene starts. After sleeping, it then shows a "Day N"
 * label in the same place and fades that out too. Each fade is its own coroutine and all are
 * started at once, so every delay counts from the starting call, not from the end of the previous
 * fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HouseLevelTextLoader : MonoBehaviour {
  public float delayBeforeFadeAway = 2f;
  public float fadeInDuration = 1.5f;
  public float fadeAwayDuration = 1.5f;

  private Text m_LevelText;

  private void Awake() {
    m_LevelText = GetComponent<Text>();
  }

  private void Start() {
    StartCoroutine(FadeTo(0.0f, delayBeforeFadeAway, fadeAwayDuration));

    if (GameManager.Instance.IsComingFromSleep()) {
      ShowDayTextAfterSleep(delayBeforeFadeAway + fadeAwayDuration);
    }
  }

  /// <summary>
  /// WaitForSeconds and CrossFadeAlpha with ignoreTimeScale false both run on scaled time, so a
  /// timeScale of 0 holds every fade.
  /// </summary>
  private IEnumerator FadeTo(float alphaTargetValue, float delayBeforeFade, float fadeDuration,
                             string newText = null) {
    yield return new WaitForSeconds(delayBeforeFade);

    if (newText != null) {
      m_LevelText.text = newText;
    }

    m_LevelText.CrossFadeAlpha(alphaTargetValue, fadeDuration, ignoreTimeScale: false);
  }

  public void ShowDayTextAfterSleep(float delayBeforeFadeIn = 0f) {
    StartCoroutine(FadeTo(alphaTargetValue: 1.0f, delayBeforeFade: delayBeforeFadeIn,
                          fadeInDuration, newText: $"Day {GameManager.Instance.CurrentDay}"));
    // With the defaults, Start passes 3.5 s, so the day text appears from 3.5 s and this fade-out
    // begins at 3.5 + 1.5 + 2 = 7 s.
    StartCoroutine(FadeTo(alphaTargetValue: 0.0f,
                          delayBeforeFade: delayBeforeFadeIn + fadeInDuration + delayBeforeFadeAway,
                          fadeAwayDuration));
  }
}
