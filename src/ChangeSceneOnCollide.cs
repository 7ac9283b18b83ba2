using UnityEngine;

/// <summary>
/// A door to another scene, named "From_Here_to_There". The player who left the other scene
/// through its door "From_There_to_Here" arrives here.
/// </summary>
public class ChangeSceneOnCollide : Respawner
{
    private const string From = "From_";
    private const string To = "_to_";

    public string TargetLevel;

    /// <summary>
    /// "From_A_to_B" gives "From_B_to_A". Scene names may hold underscores, as "2_House".
    /// </summary>
    public static string InvertChangeSceneColliderName(string colliderName)
    {
        var places = colliderName.Substring(From.Length).Split(new[] { To }, System.StringSplitOptions.None);
        return From + places[1] + To + places[0];
    }

    protected override void CalculateFromCheckpointBasedOnName()
    {
        FromCheckpoint = InvertChangeSceneColliderName(gameObject.name);
    }

    protected override void LoadPosition()
    {
        Position = transform.position;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameManager.Instance.GoToLevel(TargetLevel, gameObject.name);
        }
    }
}
