using UnityEngine;

/// <summary>
/// A checkpoint inside a scene: the player passing it makes it the place an injury puts the
/// player back, until a newer setter takes over.
/// </summary>
public class CharacterRespawnSetter : Respawner
{
    private bool _triggered;

    protected override void CalculateFromCheckpointBasedOnName()
    {
        // GameManager saves the setter's name as the checkpoint.
        FromCheckpoint = gameObject.name;
    }

    protected override void LoadPosition()
    {
        Position = transform.position;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!_triggered && other.CompareTag("Player"))
        {
            _triggered = true;
            GetComponent<Animator>().SetBool("Active", true);
            GameManager.Instance.RespawnSetterTriggered(this);
        }
    }

    public void Deactivate()
    {
        _triggered = false;
        GetComponent<Animator>().SetBool("Active", false);
    }

    public void OnCharacterRespawn()
    {
        GetComponent<Animator>().SetTrigger("Respawn");
    }
}
