using UnityEngine;

/// <summary>
/// The blackout over the screen while the player sleeps. The clip's event at its end calls
/// GainHeartAtSleep.WakeUpPlayerWithHeart on this object.
/// </summary>
public class BlackoutController : MonoBehaviour
{
    public void Play()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger("Play");
    }
}
