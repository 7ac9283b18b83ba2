/*
 * Keeps the first instance to wake as Instance and forwards game events to Unity Analytics. State
 * changes and collected items go as custom events with their fields, and screens go as screen
 * visits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Optional: without one in the scene, nothing is sent.
/// </summary>
public class Analytics : MonoBehaviour
{
    public static Analytics Instance;

    private void Awake()
    {
        // A later instance leaves the first one in place.
        if (Instance == null)
        {
            Instance = GetComponent<Analytics>();
        }
    }

    public void OnStateChange(string oldState, string newState)
    {
        AnalyticsEvent.Custom("StateChange", new Dictionary<string, object>
        {
            { "OldState", oldState },
            { "NewState", newState }
        });
    }

    public void OnItemCollected(string itemName)
    {
        AnalyticsEvent.Custom("ItemCollected", new Dictionary<string, object>
        {
            { "ItemName", itemName }
        });
    }

    public void OnScreenViewed(string screenName)
    {
        AnalyticsEvent.ScreenVisit(screenName);
    }
}
