/*
 * A bed that acts as a spawn point. It uses its own position and object name as the checkpoint,
 * and it starts the sleep sequence in GameStateManager when the player touches it while able to
 * move.
 */
using UnityEngine;
using CharacterInfectingBehavior;

public class Sleep : Respawner
{
    protected override void CalculateFromCheckpointBasedOnName()
    {
        // The checkpoint is identified by the object's name, so renaming the object in the scene
        // changes the checkpoint it stands for.
        FromCheckpoint = gameObject.name;
    }

    protected override void LoadPosition()
    {
        Position = transform.position;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            var characterController2D = other.gameObject
                .GetComponent<CharacterController2D>();

            // Touching the bed while the player cannot move does not start sleep, so a bed contact
            // during another sequence is ignored.
            if (characterController2D.CanMove)
            {
                GameStateManager.Instance.OnSleep(characterController2D);
            }
        }
    }
}
