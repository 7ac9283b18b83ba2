/*
 * On Awake, every active Graphic on this object and its children gets its color alpha set to
 * InitialAlpha; secondsToStartFadingAway seconds after Start, each one cross-fades toward
 * FinallAlpha over secondsOfTheFadingAway seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeAwayUI : MonoBehaviour
{
    public float secondsToStartFadingAway = 2;
    public float secondsOfTheFadingAway = 1.5f;
    public float InitialAlpha = 1f;
    public float FinallAlpha;

    // Use this for initialization
    void Awake()
    {
        foreach (Graphic g in gameObject.GetComponentsInChildren<Graphic>())
        {
            Color c = g.color;
            c.a = InitialAlpha;
            g.color = c;
        }
    }
    void Start()
    {
        StartCoroutine(FadeAway());
    }

    IEnumerator FadeAway()
    {
        yield return new WaitForSeconds(secondsToStartFadingAway);
        // Children are looked up again here, so graphics enabled after Awake also fade.
        foreach (Graphic g in gameObject.GetComponentsInChildren<Graphic>())
        {
            // The false argument keeps the fade tied to Time.timeScale.
            g.CrossFadeAlpha(FinallAlpha, secondsOfTheFadingAway, false);
        }
    }
}
