using UnityEngine;

/// <summary>
/// Holds text in the inspector only; nothing here reads it.
/// </summary>
public class Note : MonoBehaviour
{
    // Allows you to add notes on each scene/level/prefab instances (ideally)
    [TextArea(3, 10)]
    public string AddYourNotesBelow;
}
