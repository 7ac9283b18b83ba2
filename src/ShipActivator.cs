/*
 * Puts the ship on the river the first time the player enters this trigger while holding a "Ship"
 * item. It sets the game-wide IsShipOnTheRiver flag and shows the ship object.
 */
using UnityEngine;

public class ShipActivator : MonoBehaviour
{
    public GameObject ShipOnTheRiver;

    public AudioClip Sfx;

    void Start()
    {
        if (!ShipOnTheRiver)
        {
            Debug.LogError("You need to defined the property 'ShipOnTheRiver'");
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Once the flag is set, later entries do nothing, so the item is used no more than once
        // through this trigger.
        if (!GameManager.Instance.IsShipOnTheRiver && other.CompareTag("Player"))
        {
            var character = other.GetComponent<CharacterController2D>();
            if (Inventory.Instance.Use("Ship"))
            {
                GameManager.Instance.IsShipOnTheRiver = true;
                // The sound is optional; when no clip is assigned, the ship still appears
                // silently.
                if(Sfx)
                {
                    character.PlaySound(Sfx);
                }
                ShipOnTheRiver.SetActive(true);
            }
        }
    }
}
