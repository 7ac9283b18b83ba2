/*
 * When a player that can move touches this pickup, this spawns the optional explosion, calls the
 * player's Victory and destroys the pickup.
 */
using UnityEngine;

public class Victory : MonoBehaviour
{
    public bool taken = false;
    public GameObject explosion;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !taken && other.gameObject.GetComponent<CharacterController2D>().CanMove)
        {
            // Guards against a repeated trigger before the deferred Destroy removes this object.
            taken = true;

            if (explosion)
                Instantiate(explosion, this.transform.position, this.transform.rotation);

            var player = other.gameObject.GetComponent<CharacterController2D>();
            player.Victory();

            Destroy(this.gameObject);
        }
    }
}
