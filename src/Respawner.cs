/*
 * Base for spawn points: during Awake each subclass first fills in Position and then the
 * FromCheckpoint name.
 */
using UnityEngine;

public abstract class Respawner : MonoBehaviour
{
    public bool FlipPlayer;
    public string FromCheckpoint { get; protected set; }
    public Vector3 Position { get; protected set; }

    void Awake()
    {
        // Runs before the checkpoint name is worked out, so a subclass may use Position when it
        // names the checkpoint.
        LoadPosition();
        CalculateFromCheckpointBasedOnName();
    }

    protected abstract void CalculateFromCheckpointBasedOnName();

    protected abstract void LoadPosition();
}
