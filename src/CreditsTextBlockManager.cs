/*
 * Shows, fades and hides one credits text block: Show activates the object and reports a screen
 * view, FadeAway fires an Animator trigger, and Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsTextBlockManager : MonoBehaviour
{
    [Tooltip("The index of the next block, starting at 0. Use -1 to use the natural order.")]
    public int NextCreditTextBlockBlock = -1;

    public float SecondsToBecomeActive;
    public float SecondsToFadeAway;
    public string AnimatedObjectStepOnActivation;

    public float SecondsToActivateButton;
    [Tooltip("Button that must be activated.")]
    public Button ButtonToActivate;
    [Tooltip("The manager should pause the credits text blocks iteration before fading away this block, until some event (e.g. player input) requests the manager to resume")]
    public bool ShouldPause;

    private Animator m_Animator;

    void Awake()
    {
        // FadeAway relies on this cached Animator from the same object, so it needs an Animator
        // component there.
        m_Animator = GetComponent<Animator>();
    }
    public void Show()
    {
        gameObject.SetActive(true);
        // The check lets the block still show when no Analytics instance exists; the object's name
        // is reported.
        if (Analytics.Instance)
            Analytics.Instance.OnScreenViewed(gameObject.name);
    }

    public void FadeAway()
    {
        // This does not deactivate the object; Hide does.
        m_Animator.SetTrigger("FadeAway");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
