using UnityEngine;
using UnityEngine.Events; // UnityEvent does not need UnityEditor references

/// <summary>
/// This script I made to work with other script out of the box.
/// You can create multiple and override each with different behavior (e.g. open a door, play a sound, etc.)
/// </summary>
public class TriggerEvent : MonoBehaviour
{
    public UnityEvent OnTriggerEnter2DEvent;
    /// <summary>
    /// An empty filter lets any collider fire the event. Otherwise only colliders with exactly this
    /// tag do.
    /// </summary>
    public string OnTriggerEnter2DTagFilter; // Filter what tags can trigger this event

    public UnityEvent OnTriggerExit2DEvent;
    /// <summary>
    /// Exit has its own filter, so enter and exit can respond to different tags.
    /// </summary>
    public string OnTriggerExit2DTagFilter; // Filter what tags can trigger this event

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (OnTriggerEnter2DEvent != null)
        {
            if (string.IsNullOrEmpty(OnTriggerEnter2DTagFilter) || other.CompareTag(OnTriggerEnter2DTagFilter))
                OnTriggerEnter2DEvent.Invoke();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (OnTriggerExit2DEvent != null)
        {
            if (string.IsNullOrEmpty(OnTriggerExit2DTagFilter) || other.CompareTag(OnTriggerExit2DTagFilter))
                OnTriggerExit2DEvent.Invoke();
        }
    }
}
